/*
 * Builds one questionnaire section of yes/no/unknown questions, free-text questions and two
 * tables, and switches their availability from the answers. The constructor fixes the order of the
 * children and hooks two answer handlers. The first decision turns the whole section on or off. A
 * second decision controls only its own text field. Consistency checks go through a shared helper,
 * which needs the externally assigned Model.
 */
using System.ComponentModel;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models {
    /// <summary>
    /// Starts disabled, so every child is unusable until outer code enables this section.
    /// </summary>
    public class NatuerlichePersonen : ParentElement {
        /// <summary>
        ///     Localization aware name property
        /// </summary>
        public override string Name {
            get { return Resources.NatuerlichePersonen; }
        }

        /// <summary>
        ///     checks the general and special model consistency and returns validation error message if not consistent
        /// </summary>
        /// <returns>empty if model is consistent, an error hint otherwise</returns>
        public override string CheckConsistency() {
            // Passes the base check in as a callback, so the helper runs the general check
            // alongside the model-specific one.
            return ModelHelper.CheckConsistency(Model, "WES_DirekteLeistungen", base.CheckConsistency);
        }

        /// <summary>
        /// These two properties refer to the same table instances that the constructor adds to
        /// Children, so callers can reach the tables without searching by ID.
        /// </summary>
        public ZielgruppenTable Zielgruppen { get; set; }
        public InanspruchnahmeTable Inanspruchnahme { get; set; }
        /// <summary>
        /// Not assigned here; it must be set before CheckConsistency can use it.
        /// </summary>
        public GleichstellungModel Model { get; set; }

        #region Constructor

        public NatuerlichePersonen() {
            ID = "NP";
            IsEnabled = false;
            HierarchyLevel = 1;
            // Reads the localized Name once, so this label keeps the language active at
            // construction time.
            UserFriendlyName = Name;

            // The only child that starts enabled, and it is added first, because the decision
            // handler's loop starts at index 1.
            var natuerlichePersonenEntscheidung = new YesNoUnknownQuestionMaximumWidth {
                ID = "NP_Entscheidung",
                Query = Resources.NatuerlichePersonenEntscheidung,
                HelpText = Resources.NatuerlichePersonenEntscheidungInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true,
            };
            // Hooked before the question is added, so any later property change re-evaluates the
            // dependent children.
            natuerlichePersonenEntscheidung.PropertyChanged += NatuerlichePersonenAenderung_PropertyChanged;
            Children.Add(natuerlichePersonenEntscheidung);

            
            // This text field, its table and the later fields stay disabled until the first
            // decision is answered Yes.
            var NP_Zielgruppen = new TextQuestionTextTopWithXamlRemark {
                ID = "NP_Zielgruppen",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.NatuerlichePersonenZielgruppenText,
                Remark = Resources.NatuerlichePersonenZielgruppenRemark,
                HelpText = Resources.NatuerlichePersonenZielgruppenInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true,
            };
            Children.Add(NP_Zielgruppen);

            Zielgruppen = new ZielgruppenTable {
                ID = "NP_ZielgruppenTabelle",
                UserFriendlyName = Resources.NatuerlichePersonenZielgruppenTabelleName,
                IsEnabled = false,
                IsMandatory = true,
            };

            Children.Add(Zielgruppen);

        
            var np_Inanspruchnahem = new TextQuestionTextTopWithXamlRemark {
                ID = "NP_Inanspruchnahme",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.NatuerlichePersonenInanspruchnahmeText,
                Remark = Resources.NatuerlichePersonenInanspruchnahmeRemark,
                HelpText = Resources.NatuerlichePersonenInanspruchnahmeInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true,
            };
            Children.Add(np_Inanspruchnahem);

            Inanspruchnahme = new InanspruchnahmeTable {
                ID = "NP_InanspruchnahmeTabelle",
                UserFriendlyName = Resources.NatuerlichePersonenInanspruchnahmeTabelleBetroffeneName,
                IsEnabled = false,
                IsMandatory = true,
            };

            Children.Add(Inanspruchnahme);

         
            // Nested decision: it is enabled by the first decision, and it in turn enables
            // NP_Sonderbestimmung.
            var np_Sonderbestimmung_Entscheidung = new YesNoUnknownQuestionMaximumWidth {
                ID = "NP_SonderbestimmungEntscheidung",
                Query = Resources.NatuerlichePersonenSonderbestmimungEntscheidung,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsEnabled = false,
                IsMandatory = true,
            };
            // Its handler touches only NP_Sonderbestimmung, which the first decision's loop
            // deliberately skips.
            np_Sonderbestimmung_Entscheidung.PropertyChanged += NatuerlichePersonenSonderbestimmung_PropertyChanged;
            Children.Add(np_Sonderbestimmung_Entscheidung);
            
            var np_Sonderbestimmung = new TextQuestionTextTop {
                ID = "NP_Sonderbestimmung",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.NatuerlichePersonenSonderbestimmungText,
                HelpText = Resources.NatuerlichePersonenSonderbestimmungInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true,
            };
            Children.Add(np_Sonderbestimmung);

       
            var np_Gleichstellung = new TextQuestionTextTop {
                ID = "NP_Gleichstellung",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.NatuerlichePersonenGleichstellungText,
                HelpText = Resources.NatuerlichePersonenGleichstellungInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true,
            };
            Children.Add(np_Gleichstellung);
            
        }

        #endregion
       
        /// <summary>
        /// Reacts to any property change of the sender, not only to a change of its answer, and
        /// recomputes availability each time.
        /// </summary>
        public void NatuerlichePersonenAenderung_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            var question = sender as YesNoUnknownQuestion;
            // Senders that are not a YesNoUnknownQuestion are ignored, as is a section with no
            // dependent children.
            if (question != null && Children.Count > 1) {

                for (var i = 1; i < Children.Count; i++) {
                    if (Children[i].ID != "NP_Sonderbestimmung") {
                        // Answer is nullable: Yes enables six children, while No or unknown (null)
                        // disables them. NP_Sonderbestimmung keeps whatever state its own decision
                        // last set, even when its decision gets disabled here.
                        Children[i].IsEnabled = question.Answer != null && question.Answer.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Enables the special-provision text only while the nested decision is answered Yes.
        /// </summary>
        public void NatuerlichePersonenSonderbestimmung_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            var question = sender as YesNoUnknownQuestion;
            if(question != null) {
                // Looked up by ID instead of by index, so this works whatever the child order is.
                // If no child matches, or it is not a TextQuestion, nothing changes.
                var np_Sonderbestimmung = Children.FirstOrDefault(item => item.ID == "NP_Sonderbestimmung") as TextQuestion;
                if(np_Sonderbestimmung != null) {
                    np_Sonderbestimmung.IsEnabled = question.Answer != null && question.Answer.Value;
                }
            }
        }
     }
}
