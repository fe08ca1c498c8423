/*
 * Adds no members to TextSingularSelectionQuestion; both constructors pass through to it.
 */
using System;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using System.Xml.Serialization;
using System.Xml.Schema;
using Lanvarex.Wfa.DataStructures;
using System.Linq.Expressions;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class TextSingularSelectionQuestionWithRemarkTextTop : TextSingularSelectionQuestion
    {
        public TextSingularSelectionQuestionWithRemarkTextTop()
            : base()
        {

        }
        /// <summary>
        /// The options delegate is wrapped in a new lambda, so it is invoked only when the base
        /// calls that lambda, not here.
        /// </summary>
        public TextSingularSelectionQuestionWithRemarkTextTop(Func<ObservableCollection<string>> options)
            : base(() => options())
        {

        }
    }
}
