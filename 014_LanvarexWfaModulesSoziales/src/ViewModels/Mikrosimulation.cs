/*
 * Backs a questionnaire page for the micro-simulation model: it shows localized label texts, fills
 * the page's integer answers from an imported XML file and shows help texts for two tables. The
 * constructor binds three commands to protected virtual handlers, so derived pages can replace the
 * import or help behaviour. The import gets a document from the dialog service and finds its data
 * element. It then matches each integer question by its ID, or else by the model's IdMapping
 * entry, and writes the parsed numbers into the answers. Results and structure errors go to the
 * log service and to a NotificationEvent on the event aggregator.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.Soziales.Models;
using Lanvarex.Wfa.Modules.Soziales.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.ServiceLocation;
using NotificationCategory = Lanvarex.Wfa.DataStructures.NotificationCategory;
using NotificationType = Lanvarex.Wfa.DataStructures.NotificationType;

namespace Lanvarex.Wfa.Modules.Soziales.ViewModels {
    /// <summary>
    /// Pairs this page with Models.Mikrosimulation; ExecuteImport casts Model to that type and
    /// reads its Questions and IdMapping.
    /// </summary>
    [CorrespondingModel(typeof (Models.Mikrosimulation))]
    public class Mikrosimulation : QuestionnairePage {
        #region Constructors

        /// <summary>
        /// Each command gets only an execute handler, so Prism's DelegateCommand reports it as
        /// always executable.
        /// </summary>
        public Mikrosimulation(IModelBase model) : base(model) {
            ImportCommand = new DelegateCommand(ExecuteImport);
            Tabelle1Help = new DelegateCommand(ExecuteShowHelpTabelle1);
            Tabelle2Help = new DelegateCommand(ExecuteShowHelpTabelle2);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The pre-reform row labels come straight from the resources on every get; these
        /// properties have no setter and raise no change notice.
        /// </summary>
        public string ArmutsgefaehrdetVorDerReform {
            get { return Resources.ArmutsgefaehrdetVorDerReform; }
        }

        public string DeprivierteVorDerReform {
            get { return Resources.DeprivierteVorDerReform; }
        }

        public string ErwerbsintensitaetVorDerReform {
            get { return Resources.ErwerbsintensitaetVorDerReform; }
        }

        public string MehrGefaehrdungVorDerReform {
            get { return Resources.MehrGefaehrdungVorDerReform; }
        }

        public string Europa2000VorDerReform {
            get { return Resources.Europa2000VorDerReform; }
        }

        public string GesamtVorDerReform {
            get { return Resources.GesamtVorDerReform; }
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// Gets or sets the import command.
        /// </summary>
        /// <value>
        /// The import command.
        /// </value>
        public DelegateCommand ImportCommand { get; set; }

        /// <summary>
        /// Gets the Tabelle1-<c>Help</c>.
        /// </summary>
        /// <value>
        /// The help.
        /// </value>
        public DelegateCommand Tabelle1Help { get; protected set; }

        /// <summary>
        /// Gets the Tabelle2-<c>Help</c>.
        /// </summary>
        /// <value>
        /// The help.
        /// </value>
        public DelegateCommand Tabelle2Help { get; protected set; }

        #endregion Commands

        #region ImportCommand

        /// <summary>
        /// Executes the import command.
        /// </summary>
        protected virtual void ExecuteImport() {
            // A null result ends the import quietly, with no log entry and no notification.
            var xmlDocument = ServiceLocator.Current.GetInstance<IDialogService>().ImportMikrosimulation();

            if (xmlDocument == null)
                return;

            // A document without child nodes is likewise dropped without any message.
            if (xmlDocument.HasChildNodes) {
                Models.Mikrosimulation mikrosimulation = Model as Models.Mikrosimulation;

                // The first data element anywhere in the document is the root for all later
                // lookups; o elements outside it are never read.
                var dataNode = xmlDocument.SelectSingleNode("//data");
                if (dataNode == null) {
                    // A missing data element is both logged and announced to the user as an
                    // unknown XML file, and no answer changes.
                    LogService.LogErrorMessage(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Die Daten des zu importierenden XML-Dokuments weichen von der erwarteten Struktur ab.", null);
                    NotificationEvent evt = EventAggregator.GetEvent<NotificationEvent>();
                    evt.Publish(new Notification
                    {
                        Category = NotificationCategory.GeneralWfaModule,
                        Type = NotificationType.Warning,
                        Message = string.Format(Resources.Notification_UnknownXmlFile)
                    });
                }
                else {
                    // All matched values are read before any answer is set, so a file with one
                    // value that is not integer text changes no question.
                    var werte = new Dictionary<IntegerQuestion, long>();
                    // Only questions whose runtime type is exactly PositiveIntegerQuestion are
                    // skipped, because the check compares types rather than testing with is;
                    // subclasses of it are still read.
                    foreach (var q in mikrosimulation.Questions.OfType<IntegerQuestion>().Where(q => q.GetType() != typeof(PositiveIntegerQuestion))) {
                        // Matches the first o element that has a v child whose text equals the
                        // question ID; for example, ID "A1" matches <o><v>A1</v><n>1500</n></o>,
                        // and 1500 is read from its last child.
                        var node = dataNode.SelectSingleNode("descendant::o[v=\"" + q.ID + "\"]");
                        if (node == null)
                            node = dataNode.SelectSingleNode("descendant::o[v=\"" + mikrosimulation.IdMapping[q.ID] + "\"]");
                        if (node != null) {
                            // The value is read from the last child of the match, so that child
                            // must hold integer text; for example "1500" becomes 1500, while empty
                            // or decimal text stops the import. Questions without a matching node
                            // keep their previous answer.
                            long wert;
                            if (!long.TryParse(node.LastChild.InnerXml, out wert)) {
                                // Null marks the whole import as failed: it skips every assignment
                                // below and selects the unknown-file message.
                                werte = null;
                                break;
                            }
                            // The indexer keeps one value per question.
                            werte[q] = wert;
                        }
                    }

                    // On a failed parse the error is only logged here; the user message follows
                    // below.
                    if (werte == null)
                        LogService.LogErrorMessage(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name,
                            "Die Daten des zu importierenden XML-Dokuments weichen von der erwarteten Struktur ab.", null);
                    else
                        foreach (var wert in werte)
                            wert.Key.Answer = wert.Value;

                    // The completion notice is published even when no question matched any node;
                    // a stopped import is announced as an unknown file instead.
                    NotificationEvent evt = EventAggregator.GetEvent<NotificationEvent>();
                    evt.Publish(new Notification {
                        Category = NotificationCategory.GeneralWfaModule,
                        Type = NotificationType.Warning,
                        Message = werte == null ? Resources.Notification_UnknownXmlFile : string.Format(Resources.Notification_XmlFileImported, xmlDocument.BaseURI)
                    });
                }
            }

        }

        #endregion ImportCommand

        #region HelpCommand

        /// <summary>
        /// Each call builds a new Hilfe and hands it the help text for the first table.
        /// </summary>
        protected virtual void ExecuteShowHelpTabelle1() {
            Hilfe hilfe = new Hilfe();
            hilfe.ShowHelpText(Resources.Tabelle1_HelpText);
        }

        /// <summary>
        /// Works like the first table's handler, but with the second table's help text.
        /// </summary>
        protected virtual void ExecuteShowHelpTabelle2() {
            Hilfe hilfe = new Hilfe();
            hilfe.ShowHelpText(Resources.Tabelle2_HelpText);
        }

        #endregion HelpCommand
    }
}
