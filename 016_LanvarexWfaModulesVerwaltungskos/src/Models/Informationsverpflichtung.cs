/*
 * Models one numbered information obligation as a questionnaire page whose constructor builds its
 * question children and wires answer-change handlers that show, hide, enable or disable follow-up
 * questions. Answering yes to electronic processing reveals the portal, identification and
 * signature questions and, unless the model is loading, adds the "E-Government" and
 * "Papierverfahren" groups; any other answer shows the reporting-obligation question instead.
 * Gruppierung sub-pages are created, renumbered 1..n by position and summed into time and
 * direct-cost totals. WriteXml emits only enabled children, then enabled sub-pages, inside one
 * element named by the page ID.
 */
using System;
using System.Linq;
using System.Xml;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models
{
  public class Informationsverpflichtung : NumberedPage, IExtendableCollection
  {
    /// <summary>
    /// Kept as a field so ShortName and Bezeichnung can read this answer after construction.
    /// </summary>
    TextQuestion bezeichnung;
    YesNoUnknownQuestion elektronischeAbwicklung;
    public Informationsverpflichtung(int number)
      : base(number)
    {
      // Keeps any ID the base constructor already set and falls back to the fixed name only when
      // it is null.
      ID = ID ?? "Informationsverpflichtung";
      Name = "Informationsverpflichtung";
      UserMayAddChildIParentElements = true;
      UserMayDeleteThisElement = true;

      Number = number;
      #region Frage 1
      bezeichnung = new TextQuestionTextTopWithRemark { ID = "Bezeichnung", MaxLength = 5000, Rows = 2, IsMandatory = true };
      Children.Add(bezeichnung);

      // ShortName is built from this answer, so editing it must also announce a ShortName change.
      bezeichnung.AnswerChanged += (s, e) => RaisePropertyChanged(() => ShortName);

      var beschreibung = new TextQuestionTextTopWithRemark() { ID = "Beschreibung", Rows = 8, MaxLength = 50000, IsMandatory = true };
      Children.Add(beschreibung);

      var fundstelle = new TextQuestionTextTopWithRemark() { ID = "Fundstelle", IsMandatory = true, Rows = 2, MaxLength = 5000 };
      Children.Add(fundstelle);

      Children.Add(new RadioButtonListQuestion() { ID = "Art", IsMandatory = true, Remark = "" });
      Children.Add(new RadioButtonListQuestion() { ID = "Ursprung", IsMandatory = true, Remark = "" });

      #endregion

      #region Frage 2
      elektronischeAbwicklung = new YesNoUnknownQuestion { ID = "Elektronische_Abwicklung_Ent" };

      Children.Add(elektronischeAbwicklung);
      #endregion

      // Starts hidden; the electronic-processing handler shows it only after a yes answer there.
      var portal = new YesNoUnknownQuestion { ID = "Portal_Ent", IsVisible = false };
      Children.Add(portal);

      var portalText = new TextQuestionTextTopWithRemark { ID = "Portal_Txt", IsEnabled = false, IsMandatory = true, Rows = 2, MaxLength = 5000 };
      Children.Add(portalText);

      var noPortalText = new TextQuestionTextTopWithRemark { ID = "NoPortal_Txt", IsEnabled = false, IsMandatory = true, Rows = 2, MaxLength = 5000 };
      Children.Add(noPortalText);

      // Any answer other than true, including unknown, moves the input to the "NoPortal" text, so
      // exactly one of the pair is enabled after any change.
      portal.AnswerChanged += (object s, System.ComponentModel.PropertyChangedEventArgs e) =>
      {
        if (portal.Answer == true)
          SwitchTextQuestions(noPortalText, portalText);
        else
          SwitchTextQuestions(portalText, noPortalText);
      };

      var identifizierung = new YesNoUnknownQuestion { ID = "Identifizierung_Ent", IsVisible = false };
      Children.Add(identifizierung);

      var identifizierungText = new TextQuestionTextTopWithRemark { ID = "Identifizierung_Txt", IsEnabled = false, Rows = 2, MaxLength = 5000 };
      Children.Add(identifizierungText);

      var noIdentifizierungText = new TextQuestionTextTopWithRemark { ID = "NoIdentifizierung_Txt", IsEnabled = false, Rows = 2, MaxLength = 5000 };
      Children.Add(noIdentifizierungText);

      identifizierung.AnswerChanged += (object s, System.ComponentModel.PropertyChangedEventArgs e) =>
      {
        if (identifizierung.Answer == true)
          SwitchTextQuestions(noIdentifizierungText, identifizierungText);
        else
          SwitchTextQuestions(identifizierungText, noIdentifizierungText);
      };

      var signatur = new YesNoUnknownQuestion { ID = "Signatur_Ent", IsVisible = false };
      Children.Add(signatur);

      var signaturText = new TextQuestionTextTopWithRemark { ID = "Signatur_Txt", IsEnabled = false, Rows = 2, MaxLength = 5000 };
      Children.Add(signaturText);

      var noSignaturText = new TextQuestionTextTopWithRemark { ID = "NoSignatur_Txt", IsEnabled = false, Rows = 2, MaxLength = 5000 };
      Children.Add(noSignaturText);

      signatur.AnswerChanged += (object s, System.ComponentModel.PropertyChangedEventArgs e) =>
      {
        if (signatur.Answer == true)
          SwitchTextQuestions(noSignaturText, signaturText);
        else
          SwitchTextQuestions(signaturText, noSignaturText);
      };

      var meldepflicht = new YesNoUnknownQuestion { ID = "Meldepflicht_Ent", IsVisible = false };
      Children.Add(meldepflicht);

      var meldepflichtText = new TextQuestionTextTopWithRemark { ID = "Meldepflicht_Txt", IsEnabled = false, IsMandatory = true, Rows = 2, MaxLength = 5000 };
      Children.Add(meldepflichtText);
      // This question has no alternative text; its single text field is usable only after an
      // explicit yes.
      meldepflicht.AnswerChanged += (object s, System.ComponentModel.PropertyChangedEventArgs e) => meldepflichtText.IsEnabled = meldepflicht.Answer == true;

      var elektronischeAbwicklungRemark = new Remark { ID = "Elektronische_Abwicklung_Remark", IsEnabled = false, IsVisible = false };
      Children.Add(elektronischeAbwicklungRemark);

      // In the yes branch each text field's enabled state is recomputed from its question's
      // current answer, so an unanswered question leaves both of its text fields disabled.
      elektronischeAbwicklung.AnswerChanged += (object s, System.ComponentModel.PropertyChangedEventArgs e) =>
      {
        if (elektronischeAbwicklung.Answer == true)
        {
          portal.IsVisible = true;
          portalText.IsEnabled = portal.Answer == true;
          noPortalText.IsEnabled = portal.Answer == false;
          identifizierung.IsVisible = true;
          identifizierungText.IsEnabled = identifizierung.Answer == true;
          noIdentifizierungText.IsEnabled = identifizierung.Answer == false;
          signatur.IsVisible = true;
          signaturText.IsEnabled = signatur.Answer == true;
          noSignaturText.IsEnabled = signatur.Answer == false;
          meldepflicht.IsVisible = false;
          meldepflichtText.IsEnabled = false;
          elektronischeAbwicklungRemark.IsVisible = true;
          // Both calls do nothing and return false while the model is loading, and a group whose
          // name already exists is not added twice.
          AddGruppierungIfNotExists("E-Government");
          AddGruppierungIfNotExists("Papierverfahren");
          Model.OnModelComponentsAvailabilityChanged(null);
        }
        else
        {
          // Groups added by the yes branch are left in place when the answer changes away from
          // yes.
          portal.IsVisible = false;
          portalText.IsEnabled = false;
          noPortalText.IsEnabled = false;
          identifizierung.IsVisible = false;
          identifizierungText.IsEnabled = false;
          noIdentifizierungText.IsEnabled = false;
          signatur.IsVisible = false;
          signaturText.IsEnabled = false;
          noSignaturText.IsEnabled = false;
          meldepflicht.IsVisible = true;
          meldepflichtText.IsEnabled = meldepflicht.Answer == true;
          elektronischeAbwicklungRemark.IsVisible = false;
        }

        // Raised in both branches because the ElektronischeAbwicklung property reads the same
        // answer.
        RaisePropertyChanged(() => ElektronischeAbwicklung);
      };
    }

    // Enable or Disable TextQuestions
    private void SwitchTextQuestions(TextQuestionTextTopWithRemark fadeOut, TextQuestionTextTopWithRemark fadeIn)
    {
      // The old answer is copied before fadeOut is disabled, and only if fadeOut was enabled, so
      // text is carried across only from the field that was in use; e.g. switching portal from no
      // to yes moves typed text from NoPortal_Txt to Portal_Txt.
      fadeIn.IsEnabled = true;
      if (fadeOut.IsEnabled)
        fadeIn.Answer = fadeOut.Answer;

      fadeOut.IsEnabled = false;
    }

    public override string ShortName
    {
      get
      {
        // With Number 3 this yields "3: " followed by the shortened Bezeichnung; a value passed to
        // the setter goes to the base but does not change what this getter returns.
        return String.Format("{0}: {1}", Number, Shorten(Bezeichnung));
      }
      set
      {
        base.ShortName = value;
      }
    }

    public string Bezeichnung
    {
      get { return this.bezeichnung.Answer; }
      set { this.bezeichnung.Answer = value; }
    }

    public bool ElektronischeAbwicklung
    {
      get
      {
        // An unknown (null) answer counts as false here.
        return elektronischeAbwicklung.Answer == true;
      }
    }

    /// <summary>
    /// Function to add a Gruppierung if it does not exist
    /// </summary>
    /// <param name="bezeichnung">Name of the Gruppierung "Papierverfahren" and "E-Government" are used.</param>
    /// <returns>True if Gruppierung has been created, False otherwise</returns>
    public bool AddGruppierungIfNotExists(string bezeichnung)
    {
      if (!Model.IsLoading)
      {
        // Groups are matched by exact, case-sensitive Bezeichnung.
        bool exists = SubPages.OfType<Gruppierung>().Any(g => g.Bezeichnung == bezeichnung);
        if (!exists)
        {
          // AddElement appends the new group with the next position number.
          var gruppierung = (Gruppierung)AddElement();
          gruppierung.Bezeichnung = bezeichnung;

          return true;
        }
      }

      return false;
    }

    public double ZeitaufwandIVP
    {
      get
      {
        // Only Gruppierung sub-pages count; with none the sum is 0.
        var sum = SubPages
          .OfType<Gruppierung>()
          .Sum(g => g.ZeitaufwandGruppierung);
        return sum;
      }
    }

    public decimal DirekteKostenIVP
    {
      get
      {
        var sum = SubPages
          .OfType<Gruppierung>()
          .Sum(g => g.DirekteKostenGruppierung);
        return sum;
      }
    }

    #region IExtendableCollection

    public object AddElement()
    {
      // The number is the list size plus one, so appending to three groups yields number 4, and
      // the new group shares this page's readiness to raise model events.
      var gruppierung = new Gruppierung(SubPages.Count + 1)
      {
        ReadyToRaiseModelPropertyChangedEvent = this.ReadyToRaiseModelPropertyChangedEvent
      };
      SubPages.Add(gruppierung);
      return gruppierung;
    }

    public int DeleteElement(object element)
    {
      var gruppierung = (Gruppierung)element;
      // IndexOf finds the group's position before removal; the method returns that position.
      var index = SubPages.IndexOf(gruppierung);
      if (index > -1)
      {
        SubPages.RemoveAt(index);
      }
      // Groups after the removed one shift down by one and are renumbered; e.g. removing the
      // second of four gives the former third and fourth the numbers 2 and 3.
      for (var i = index; i < SubPages.Count; i++)
      {
        ((Gruppierung)SubPages[i]).Number = i + 1;
        ((Gruppierung)SubPages[i]).UpdateUserFriendlyName(i + 1);
      }

      // Both totals depend on the group list, so they are announced after every removal.
      RaisePropertyChanged(() => ZeitaufwandIVP);
      RaisePropertyChanged(() => DirekteKostenIVP);
      return index;
    }

    #endregion

    public override void WriteXml(XmlWriter writer)
    {
      // A page with ID "root" writes its content without a wrapping element.
      if (ID != "root")
        writer.WriteStartElement(ID);

      #region Frage 1
      foreach (var i in Children.Where(c => c.IsEnabled))
      {
        // These three questions are hidden but not disabled when electronic processing is not yes,
        // so visibility must be checked too to keep them out of the output.
        if (
          i is YesNoUnknownQuestion &&
          (
            i.ID == "Portal_Ent" || i.ID == "Identifizierung_Ent" || i.ID == "Signatur_Ent"))
        {
          if ((i as YesNoUnknownQuestion).IsVisible)
            i.WriteXml(writer);
        }
        else
        {
          i.WriteXml(writer);
        }
      }
      #endregion

      // Sub-pages are written after the questions, inside the same element, and disabled ones are
      // skipped.
      foreach (var page in SubPages.Where(p => p.IsEnabled))
        page.WriteXml(writer);

      if (ID != "root")
        writer.WriteEndElement();
    }
  }
}
