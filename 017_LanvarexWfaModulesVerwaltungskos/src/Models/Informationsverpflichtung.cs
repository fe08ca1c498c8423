/*
 * Holds one numbered information obligation as a questionnaire page. The constructor builds its
 * child questions and wires AnswerChanged handlers that show, hide, enable or disable the
 * questions that depend on them. Answering yes to the electronic-processing question reveals three
 * follow-up yes/no questions and adds two named Gruppierung subpages. The burden total is summed
 * from the Gruppierung subpages and also offered rounded to thousands. Subpages are numbered from
 * 1, and WriteXml emits only enabled children, skipping the three follow-up questions while they
 * are hidden.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models
{
    public class Informationsverpflichtung : NumberedPage, IExtendableCollection
    {


        #region Properties

        /// <summary>
        /// The getter rebuilds the label from Number and the shortened Bezeichnung on every read,
        /// so a value given to the setter only reaches the base and is not what this getter
        /// returns.
        /// </summary>
        public override string ShortName
        {
            get
            {
                return string.Format("{0}: {1}", Number, Shorten(Bezeichnung));
            }
            set
            {
                base.ShortName = value;
            }
        }


        TextQuestion bezeichnung;
        public string Bezeichnung
        {
            get { return bezeichnung.Answer; }
            set { bezeichnung.Answer = value; }
        }


        TextQuestion fundstelle;
        public string Fundstelle
        {
            get { return fundstelle.Answer; }
            set { fundstelle.Answer = value; }
        }

        RadioButtonListQuestion art;
        /// <summary>
        /// Read-only index of the selected radio option, taken straight from the question.
        /// </summary>
        public int Art
        {
            get { return art.AnswerIndex; }
        }

        #region EA IVP

        /// <summary>
        /// Alle Lasten der SubPages
        /// </summary>
        public decimal VerwaltungslastenIVP
        {
            // Only Gruppierung subpages count; any other subpage type is ignored, and with no
            // groupings the sum is 0.
            get { return SubPages.OfType<Gruppierung>().Sum(g => g.VerwaltungslastenGruppierung); }
        }

        /// <summary>
        /// Die gerundeten Lasten der SubPages
        /// </summary>
        public int VerwaltungslastenIVPGerundet
        {
            get
            {
                // The cast applies to the total before dividing, so the fraction is dropped and
                // the integer division floors to thousands; the decimal remainder then decides
                // rounding up. Example: 12499.6 gives 12000 plus 0, since 499.6 < 500; 12500 gives
                // 12000 plus 1000, i.e. 13000. A total outside the int range makes the
                // decimal-to-int cast throw OverflowException.
                return (int)VerwaltungslastenIVP / 1000 * 1000 + (VerwaltungslastenIVP % 1000 >= 500 ? 1000 : 0);
            }
        }



        #endregion

        #endregion

        #region Construction
        public Informationsverpflichtung(int number)
            : base(number)
        {
            // Keeps an ID already set during base construction and only falls back to the default
            // name when it is null.
            ID = ID ?? "Informationsverpflichtung";
            Name = "Informationsverpflichtung";
            UserMayAddChildIParentElements = true;
            UserMayDeleteThisElement = true;
            Number = number;

            bezeichnung = new TextQuestionTextTopWithRemark { ID = "Bezeichnung", MaxLength = 5000, Rows = 2, IsMandatory = true };
            Children.Add(bezeichnung);
            // ShortName is derived from Bezeichnung, so each answer change has to announce a new
            // ShortName as well.
            bezeichnung.AnswerChanged += (s, e) => RaisePropertyChanged(() => ShortName);
            TextQuestionTextTop beschreibung = new TextQuestionTextTop { ID = "Beschreibung", Rows = 8, MaxLength = 50000, IsMandatory = true };
            Children.Add(beschreibung);
            fundstelle = new TextQuestionTextTopWithRemark { ID = "Fundstelle", IsMandatory = true, Rows = 2, MaxLength = 5000 };
            Children.Add(fundstelle);
            art = new RadioButtonListQuestion { ID = "Art", IsMandatory = true, Remark = "" };
            Children.Add(art);
            Children.Add(new RadioButtonListQuestion { ID = "Ursprung", IsMandatory = true, Remark = "" });

            #region Ent-Bereich
            YesNoUnknownQuestion elektronischeAbwicklung = new YesNoUnknownQuestion { ID = "Elektronische_Abwicklung_Ent" };
            Children.Add(elektronischeAbwicklung);

            // Starts hidden; its two text alternatives stay disabled until the
            // electronic-processing handler or this question's own handler enables one of them.
            YesNoUnknownQuestion portal = new YesNoUnknownQuestion { ID = "Portal_Ent", IsVisible = false };
            Children.Add(portal);
            TextQuestionTextTop portalText = new TextQuestionTextTop { ID = "Portal_Txt", IsEnabled = false, IsMandatory = true, Rows = 2, MaxLength = 5000 };
            Children.Add(portalText);
            TextQuestionTextTop noPortalText = new TextQuestionTextTop { ID = "NoPortal_Txt", IsEnabled = false, IsMandatory = true, Rows = 2, MaxLength = 5000 };
            Children.Add(noPortalText);
            // Yes enables the portal text; no and unknown both fall to the else branch and enable
            // the no-portal text.
            portal.AnswerChanged += (s, e) => 
            { 
                if (portal.Answer == true) SwitchTextQuestions(noPortalText, portalText);
                else SwitchTextQuestions(portalText, noPortalText);
            };

            YesNoUnknownQuestion identifizierung = new YesNoUnknownQuestion { ID = "Identifizierung_Ent", IsVisible = false };
            Children.Add(identifizierung);
            TextQuestionTextTop identifizierungText = new TextQuestionTextTop { ID = "Identifizierung_Txt", IsEnabled = false, Rows = 2, MaxLength = 5000 };
            Children.Add(identifizierungText);
            TextQuestionTextTop noIdentifizierungText = new TextQuestionTextTop { ID = "NoIdentifizierung_Txt", IsEnabled = false, Rows = 2, MaxLength = 5000 };
            Children.Add(noIdentifizierungText);
            identifizierung.AnswerChanged += (s, e) =>
            {
                if (identifizierung.Answer == true) SwitchTextQuestions(noIdentifizierungText, identifizierungText);
                else SwitchTextQuestions(identifizierungText, noIdentifizierungText);
            };

            YesNoUnknownQuestion signatur = new YesNoUnknownQuestion{ ID = "Signatur_Ent", IsVisible = false };
            Children.Add(signatur);
            TextQuestionTextTop signaturText = new TextQuestionTextTop { ID = "Signatur_Txt", IsEnabled = false, Rows = 2, MaxLength = 5000 };
            Children.Add(signaturText);
            TextQuestionTextTop noSignaturText = new TextQuestionTextTop { ID = "NoSignatur_Txt", IsEnabled = false, Rows = 2, MaxLength = 5000 };
            Children.Add(noSignaturText);
            signatur.AnswerChanged += (s, e) =>
            {
                if (signatur.Answer == true) SwitchTextQuestions(noSignaturText, signaturText);
                else SwitchTextQuestions(signaturText, noSignaturText);
            };

            YesNoUnknownQuestion unternehmensgruppen = new YesNoUnknownQuestion { ID= "Unternehmensgruppen_Ent" };
            Children.Add(unternehmensgruppen);
            // Only its visibility is toggled below; its IsEnabled is not changed in this class,
            // and WriteXml writes enabled children only.
            Remark unternehmensgruppenRemark = new Remark { ID = "Unternehmensgruppen_Remark", IsEnabled = false, IsVisible = false };
            Children.Add(unternehmensgruppenRemark);
            #endregion


            // Registered after every dependent question exists, because the handler refers to all
            // of them.
            elektronischeAbwicklung.AnswerChanged += (s, e) =>
            {
                if (elektronischeAbwicklung.Answer == true)
                {
                    portal.IsVisible = true;
                    // Re-showing restores the enabled text from the answers already given; an
                    // unknown answer leaves both alternatives disabled.
                    portalText.IsEnabled = portal.Answer == true;
                    noPortalText.IsEnabled = portal.Answer == false;
                    identifizierung.IsVisible = true;
                    identifizierungText.IsEnabled = identifizierung.Answer == true;
                    noIdentifizierungText.IsEnabled = identifizierung.Answer == false;
                    signatur.IsVisible = true;
                    signaturText.IsEnabled = signatur.Answer == true;
                    noSignaturText.IsEnabled = signatur.Answer == false;
                    // Both groupings are added only when missing, so repeated yes answers add no
                    // duplicates; the model is then told that its components changed.
                    this.AddGruppierungIfNotExists("E-Government");
                    this.AddGruppierungIfNotExists("Papierverfahren");
                    Model.OnModelComponentsAvailabilityChanged(null);
                }
                else
                {
                    // Hiding disables every follow-up text without clearing any answer, so
                    // switching back to yes restores the earlier state.
                    portal.IsVisible = false;
                    portalText.IsEnabled = false;
                    noPortalText.IsEnabled = false;
                    identifizierung.IsVisible = false;
                    identifizierungText.IsEnabled = false;
                    noIdentifizierungText.IsEnabled = false;
                    signatur.IsVisible = false;
                    signaturText.IsEnabled = false;
                    noSignaturText.IsEnabled = false;
                }
            };
            unternehmensgruppen.AnswerChanged += (s, e) =>
            {
                unternehmensgruppenRemark.IsVisible = unternehmensgruppen.Answer == true;
            };

        }

        #endregion
        /// <summary>
        /// Enables the target before copying, and copies only when the source was active, so typed
        /// text carries over between the yes and no variants; after a hide, when both are disabled,
        /// nothing is copied. The source is disabled last.
        /// </summary>
        void SwitchTextQuestions(TextQuestion fadeOut, TextQuestion fadeIn)
        {
            fadeIn.IsEnabled = true;
            if (fadeOut.IsEnabled)
                fadeIn.Answer = fadeOut.Answer;
            fadeOut.IsEnabled = false;
        }

        #region IExtendableCollection

        public bool AddGruppierungIfNotExists(string bezeichnung)
        {
            // Adds nothing while the model is loading or when a grouping with the same name
            // exists; the return value tells the caller whether a page was added.
            if (!Model.IsLoading && !SubPages.OfType<Gruppierung>().Any(g => g.Bezeichnung == bezeichnung))
            {
                Gruppierung neueGruppierung = (Gruppierung)AddElement();
                neueGruppierung.Bezeichnung = bezeichnung;
                return true;
            }
            return false;
        }

        public object AddElement()
        {
            // The new page gets the next number after the current count, which keeps numbering
            // 1..n while the pages stay consecutive, and it inherits this page's event-readiness
            // flag.
            var p = new Gruppierung(SubPages.Count + 1);
            p.ReadyToRaiseModelPropertyChangedEvent = ReadyToRaiseModelPropertyChangedEvent;
            SubPages.Add(p);
            return p;
        }

        public int DeleteElement(object element)
        {
            Gruppierung p = (Gruppierung)element;
            // The returned index is the removed position, or -1 when the element is not a subpage.
            int index = SubPages.IndexOf(p);
            if (index > -1)
            {
                SubPages.RemoveAt(index);
            }

            // Renumbers the pages that moved up. Example: removing the second of four pages leaves
            // numbers 1, 2, 3, and the old pages 3 and 4 also get new user-facing names.
            for (int i = index; i < SubPages.Count; i++)
            {
                ((Gruppierung)SubPages[i]).Number = i + 1;
                ((Gruppierung)SubPages[i]).UpdateUserFriendlyName(i + 1);
            }

            // The total depends on the remaining groupings, so it is announced after the removal.
            RaisePropertyChanged(() => VerwaltungslastenIVP);

            return index;
        }

        #endregion

        #region Serializing
        public override void WriteXml(XmlWriter writer)
        {
            // A page whose ID is "root" writes its children without a wrapping element of its own.
            if (ID != "root") writer.WriteStartElement(ID);

            // Disabled children are never written; the three electronic follow-up questions must
            // also be visible, so their answers are dropped while electronic processing is not
            // answered yes.
            foreach (IElement child in Children.Where(c => c.IsEnabled == true))
                if (child is YesNoUnknownQuestion && (child.ID == "Portal_Ent" || child.ID == "Identifizierung_Ent" || child.ID == "Signatur_Ent"))
                {
                    if ((child as YesNoUnknownQuestion).IsVisible)
                    {
                        child.WriteXml(writer);
                    }
                }
                else
                {
                    child.WriteXml(writer);
                }

            // Enabled subpages are written after all of the page's own questions.
            foreach (Page p in SubPages.Where(p => p.IsEnabled))
                p.WriteXml(writer);

            if (ID != "root") writer.WriteEndElement();
        }
        #endregion
    }

}
