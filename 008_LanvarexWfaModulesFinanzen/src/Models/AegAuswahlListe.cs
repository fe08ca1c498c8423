/*
 * Models a questionnaire element with seven yes/no questions and keeps one boolean flag per
 * question in step with that question's answer. The constructor creates the seven YesNoQuestion
 * children with fixed IDs and subscribes a handler to the element's own model change event. When
 * an Answer change arrives for one of those IDs, the handler copies the sender's answer into the
 * matching flag, whose setter notifies bound views. SetAeg works from the other side: it turns a
 * short code into a child ID and writes the answer onto that child.
 * DoRaiseModelPropertyChangedEvent keeps the seven flag names out of the model change event.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    using System.Linq;
    using System.Reflection;

    using Lanvarex.Wfa.DataStructures.ClassicEvents;
    using Lanvarex.Wfa.LogService;
    using Lanvarex.Wfa.Modules.Finanzen.Properties;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

    /// <summary>
    /// The aeg auswahl liste.
    /// </summary>
    public class AegAuswahlListe : ParentElement
    {
       
        #region fields
        /// <summary>
        /// Each of the seven flags mirrors the answer of one child question; the change handler
        /// writes them through their property setters, and they start at the bool default false.
        /// </summary>
        private bool betrieblicherSachaufwandIsChecked;

        private bool eoVTIsChecked;

        private bool investitionenIsChecked;

        private bool personalaufwandIsChecked;

        private bool sonstigeIsChecked;

        private bool transferaufwandIsChecked;

        private bool werkleistungenIsChecked;
        #endregion

        #region properties
        /// <summary>
        /// Gets the name of the AEG selection list.
        /// </summary>
        public override string Name
        {
            get
            {
                // The name comes from the module's resource strings, unlike the fixed
                // UserFriendlyName set in the constructor.
                return Resources.AegAuswahl;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the BetrieblicherSachaufwand checkbox is checked.
        /// </summary>
        public bool BetrieblicherSachaufwandIsChecked
        {
            get
            {
                return betrieblicherSachaufwandIsChecked;
            }

            set
            {
                // Setting the current value again raises nothing, so a repeated answer of true
                // onto a flag that is already true causes no view refresh; the other six setters
                // follow the same rule.
                if (betrieblicherSachaufwandIsChecked != value)
                {
                    betrieblicherSachaufwandIsChecked = value;
                    RaisePropertyChanged(() => BetrieblicherSachaufwandIsChecked);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the EoVT checkbox is checked.
        /// </summary>
        public bool EoVTIsChecked
        {
            get
            {
                return eoVTIsChecked;
            }

            set
            {
                if (eoVTIsChecked != value)
                {
                    eoVTIsChecked = value;
                    RaisePropertyChanged(() => EoVTIsChecked);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Investitionen checkbox is checked.
        /// </summary>
        public bool InvestitionenIsChecked
        {
            get
            {
                return investitionenIsChecked;
            }

            set
            {
                if (investitionenIsChecked != value)
                {
                    investitionenIsChecked = value;
                    RaisePropertyChanged(() => InvestitionenIsChecked);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Personalaufwand checkbox is checked.
        /// </summary>
        public bool PersonalaufwandIsChecked
        {
            get
            {
                return personalaufwandIsChecked;
            }

            set
            {
                if (personalaufwandIsChecked != value)
                {
                    personalaufwandIsChecked = value;
                    RaisePropertyChanged(() => PersonalaufwandIsChecked);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Sonstige checkbox is checked.
        /// </summary>
        public bool SonstigeIsChecked
        {
            get
            {
                return sonstigeIsChecked;
            }

            set
            {
                if (sonstigeIsChecked != value)
                {
                    sonstigeIsChecked = value;
                    RaisePropertyChanged(() => SonstigeIsChecked);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Transferaufwand checkbox is checked.
        /// </summary>
        public bool TransferaufwandIsChecked
        {
            get
            {
                return transferaufwandIsChecked;
            }

            set
            {
                if (transferaufwandIsChecked != value)
                {
                    transferaufwandIsChecked = value;
                    RaisePropertyChanged(() => TransferaufwandIsChecked);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Werkleistungen checkbox is checked.
        /// </summary>
        public bool WerkleistungenIsChecked
        {
            get
            {
                return werkleistungenIsChecked;
            }

            set
            {
                if (werkleistungenIsChecked != value)
                {
                    werkleistungenIsChecked = value;
                    RaisePropertyChanged(() => WerkleistungenIsChecked);
                }
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AegAuswahlListe"/> class.
        /// </summary>
        public AegAuswahlListe()
        {
            // The child IDs below must match the case labels in the change handler and the lookups
            // in SetAeg, or answers stop reaching their flags and SetAeg fails to find its target.
            this.ID = "AegAuswahlListe";
            this.UserFriendlyName = "AEG-Auswahlliste";
            // All seven children are built the same way, with the constructor argument false, and
            // differ only in ID and query text.
            this.Children.Add(new YesNoQuestion(false) { ID = "AegPersonalaufwand", Query = Resources.Personalaufwand });
            this.Children.Add(new YesNoQuestion(false) { ID = "AegBetrieblicherSachaufwand", Query = Resources.BetrieblicherSachaufwand });
            this.Children.Add(new YesNoQuestion(false) { ID = "AegWerkleistungen", Query = Resources.Werkleistungen });
            this.Children.Add(new YesNoQuestion(false) { ID = "AegTransferaufwand", Query = Resources.AegTransferaufwand });
            this.Children.Add(new YesNoQuestion(false) { ID = "AegInvestitionen", Query = Resources.Investitionen });
            this.Children.Add(new YesNoQuestion(false) { ID = "AegEoVT", Query = Resources.EoVT });
            this.Children.Add(new YesNoQuestion(false) { ID = "AegSonstige", Query = Resources.Sonstige });

            // The handler is attached to this element's own event and reads the changed child from
            // both the sender and e.Model, so child answer changes are expected to reach it
            // through this event.
            this.ModelPropertyChangedEvent += this.AegAuswahlListe_ModelPropertyChangedEvent;
            this.IsEnabled = true;
            this.UserMayAddChildIParentElements = false;
        }
        #endregion

        #region methods
        /// <summary>
        /// Changes to the checked flags only notify bound views; they mirror the children's answers,
        /// whose own changes already reach the model change event.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // Yields false for any of the seven flag names and otherwise defers to the base rule;
            // for SonstigeIsChecked the fifth comparison fails and the base is never asked, while
            // for a name such as IsEnabled all seven comparisons pass and the base decides.
            return (propertyName != GetPropertyName(() => this.BetrieblicherSachaufwandIsChecked))
                   && (propertyName != GetPropertyName(() => this.EoVTIsChecked))
                   && (propertyName != GetPropertyName(() => this.InvestitionenIsChecked))
                   && (propertyName != GetPropertyName(() => this.PersonalaufwandIsChecked))
                   && (propertyName != GetPropertyName(() => this.SonstigeIsChecked))
                   && (propertyName != GetPropertyName(() => this.TransferaufwandIsChecked))
                   && (propertyName != GetPropertyName(() => this.WerkleistungenIsChecked))
                   && base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        /// <summary>
        /// Handles the ModelPropertyChangedEvent for all AEG checkboxes.
        /// </summary>
        /// <param name="sender">
        /// The model that raised the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void AegAuswahlListe_ModelPropertyChangedEvent(object sender, ModelPropertyChangedEventArgs e)
        {
            // Entry is logged for every event, including those the checks below then ignore.
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, string.Empty);
            // Only changes to Answer matter; any other property name leaves every flag untouched.
            if (e.PropertyName == "Answer")
            {
                // The case is chosen by e.Model.ID but the value is read from sender, so both are
                // expected to be the same question; an ID outside the seven is ignored.
                switch (e.Model.ID)
                {
                    case "AegBetrieblicherSachaufwand":
                        // Writing through the property lets its setter skip unchanged values and
                        // notify views, while DoRaiseModelPropertyChangedEvent keeps this write
                        // out of the model change event.
                        this.BetrieblicherSachaufwandIsChecked = (sender as Question<bool>).Answer;
                        break;
                    case "AegEoVT":
                        this.EoVTIsChecked = (sender as Question<bool>).Answer;
                        break;
                    case "AegInvestitionen":
                        this.InvestitionenIsChecked = (sender as Question<bool>).Answer;
                        break;
                    case "AegPersonalaufwand":
                        this.PersonalaufwandIsChecked = (sender as Question<bool>).Answer;
                        break;
                    case "AegSonstige":
                        this.SonstigeIsChecked = (sender as Question<bool>).Answer;
                        break;
                    case "AegTransferaufwand":
                        this.TransferaufwandIsChecked = (sender as Question<bool>).Answer;
                        break;
                    case "AegWerkleistungen":
                        this.WerkleistungenIsChecked = (sender as Question<bool>).Answer;
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the state of an AEG checkbox.
        /// </summary>
        /// <param name="aegId">
        /// The id of the checkbox.
        /// </param>
        /// <param name="isChecked">
        /// The state of the checkbox: check = true, uncheck = false.
        /// </param>
        public void SetAeg(string aegId, bool isChecked)
        {
            // Entry is logged before the code is examined, so unknown codes are logged too.
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, string.Empty);
            // Holds the child's current answer so the child is written only when the answer
            // actually changes.
            bool eqal;
            // Maps short codes to child IDs: bSA to AegBetrieblicherSachaufwand, EoVT to AegEoVT,
            // Inv to AegInvestitionen, Per to AegPersonalaufwand, Son to AegSonstige, Tfa to
            // AegTransferaufwand, Wkl to AegWerkleistungen; matching is case-sensitive, and any
            // other code, null included, matches no case and changes nothing.
            switch (aegId)
            {
                case "bSA":
                    // First throws InvalidOperationException if Questions holds no item with this
                    // ID, and the same search runs again for the write; for SetAeg("bSA", true),
                    // an answer that is already true skips the write, while false is replaced by
                    // true, which can then reach the handler and set
                    // BetrieblicherSachaufwandIsChecked.
                    eqal = (this.Questions.First(item => item.ID == "AegBetrieblicherSachaufwand") as YesNoQuestion).Answer;
                    if (eqal != isChecked)
                    {
                        (this.Questions.First(item => item.ID == "AegBetrieblicherSachaufwand") as YesNoQuestion).Answer = isChecked;
                    }

                    break;
                case "EoVT":
                    // Same read-compare-write as above, here for the EoVT child.
                    eqal = (this.Questions.First(item => item.ID == "AegEoVT") as YesNoQuestion).Answer;
                    if (eqal != isChecked)
                    {
                        (this.Questions.First(item => item.ID == "AegEoVT") as YesNoQuestion).Answer = isChecked;
                    }

                    break;
                case "Inv":
                    // Same pattern for the Inv code; the handler, not this method, updates
                    // InvestitionenIsChecked.
                    eqal = (this.Questions.First(item => item.ID == "AegInvestitionen") as YesNoQuestion).Answer;
                    if (eqal != isChecked)
                    {
                        (this.Questions.First(item => item.ID == "AegInvestitionen") as YesNoQuestion).Answer = isChecked;
                    }

                    break;
                case "Per":
                    // Same pattern for the Per code, whose child is the first one added in the
                    // constructor.
                    eqal = (this.Questions.First(item => item.ID == "AegPersonalaufwand") as YesNoQuestion).Answer;
                    if (eqal != isChecked)
                    {
                        (this.Questions.First(item => item.ID == "AegPersonalaufwand") as YesNoQuestion).Answer = isChecked;
                    }

                    break;
                case "Son":
                    // Same pattern for the Son code.
                    eqal = (this.Questions.First(item => item.ID == "AegSonstige") as YesNoQuestion).Answer;
                    if (eqal != isChecked)
                    {
                        (this.Questions.First(item => item.ID == "AegSonstige") as YesNoQuestion).Answer = isChecked;
                    }

                    break;
                case "Tfa":
                    // Same pattern for the Tfa code, whose query text comes from the
                    // AegTransferaufwand resource.
                    eqal = (this.Questions.First(item => item.ID == "AegTransferaufwand") as YesNoQuestion).Answer;
                    if (eqal != isChecked)
                    {
                        (this.Questions.First(item => item.ID == "AegTransferaufwand") as YesNoQuestion).Answer = isChecked;
                    }

                    break;
                case "Wkl":
                    // Same pattern for the Wkl code, the last case; there is no default branch, so
                    // an unmatched code returns without any write.
                    eqal = (this.Questions.First(item => item.ID == "AegWerkleistungen") as YesNoQuestion).Answer;
                    if (eqal != isChecked)
                    {
                        (this.Questions.First(item => item.ID == "AegWerkleistungen") as YesNoQuestion).Answer = isChecked;
                    }

                    break;
            }
        }
        #endregion
    }
}
