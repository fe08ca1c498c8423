/*
 * View model for the Projekt page; it only passes its model to QuestionnairePage and is paired
 * with Models.Projekt by its attribute.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using System.Xml.Serialization;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    /// <summary>
    /// The attribute names Models.Projekt as the model class.
    /// </summary>
    [CorrespondingModel(typeof(Models.Projekt))]
    public class Projekt  : QuestionnairePage
    {
        #region constructors and destructors

        /// <summary>
        /// The model goes to QuestionnairePage unchanged; no cast or check is made here.
        /// </summary>
        public Projekt(IModelBase model) : base(model)
        {
        }

        #endregion
    }
}
