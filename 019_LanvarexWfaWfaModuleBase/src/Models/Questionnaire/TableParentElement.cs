/*
 * Parent element that exposes its first table question and a table-data property with no stored
 * value.
 */
using System;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class TableParentElement : ParentElement
    {
        /// <summary>
        /// Always reads null; setting it only raises PropertyChanged, whatever
        /// ReadyToRaiseModelPropertyChangedEvent is.
        /// </summary>
        public object TableData
        {
            get
            {
                return null;
            }
            set
            {
                RaisePropertyChanged(() => TableData);
            }
        }

        /// <summary>
        /// Matches the exact type, so subclasses of TableQuestion are not returned; null when no
        /// such child exists.
        /// </summary>
        public virtual TableQuestion Table
        {
            get
            {
                if (Children.Count > 0)
                {
                    IElement element = Children.FirstOrDefault(item => item.GetType() == typeof(TableQuestion));
                    if (element != null)
                    {
                        return (TableQuestion)element;
                    }
                }
                return null;
            }
        }

        public TableParentElement()
        {
        }
    }
}
