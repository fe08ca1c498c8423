/*
 * Models an element with a visibility flag and a display text, Query. Query is resolved lazily
 * from an assigned value, then a resource string, then the element's ID.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    public class Remark : Element
    {
        protected string query;

        public bool IsVisible
        {
            // The backing field is declared below and starts as true.
            get { return isVisible; }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsVisible);
                    }
                }
            }
        }

        private bool isVisible = true;
        public virtual string Query
        {
            get
            {
                // ID is used as a default value for Query
                if (query == null)
                {
                    // The lookup order is: the resource keyed by the property name, then ID, then
                    // the "Query" resource. The first non-null result is cached, so the lookups
                    // run only until one succeeds.
                    query = GetResourceString(() => Query);
                }

                if (query == null)
                {
                    query = ID;
                }

                if (query == null)
                {
                    query = GetResource("Query");
                }

                return query;
            }
            set
            {
                if (query != value)
                {
                    query = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Query);
                    }
                }
            }
        }

    }
}
