/*
 * Converts the Basis module's data between XML text, the BasisXmlModel object graph and the
 * questionnaire model built from profile, WfaLight and Wfa elements. Deserialize and Serialize
 * move between text and BasisXmlModel. GetIWfaModuleModelFromXmlModel fills a freshly created
 * model, mostly by child position. GetXmlModelFromIWfaModuleModel reads answers back by element ID
 * and leaves out sections depending on IsSpecialVorhaben, IsExclusiveVorhaben, ArtWfa and
 * IsNonVorblattVorhaben. The two directions share one convention: Massnahmen refer to Ziele by a
 * 1-based number, which import gives each Ziel in reading order and export rewrites as its
 * position among the Ziele actually written.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.IO;

using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.Modules.Basis.Util;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.Modules.Basis.Models.Xml;
using Lanvarex.Wfa.Modules.Basis.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using Lanvarex.Wfa.Infrastructure;

namespace Lanvarex.Wfa.Modules.Basis.Data
{
  /// <summary>
  /// Overrides the base transformer's text conversion and both model conversion directions for the
  /// Basis module, keeping no state of its own.
  /// </summary>
  public class BasisDataTransformer : WfaModuleDataTransformer
  {
    /// <summary>
    /// Only forwards the controller to the base class.
    /// </summary>
    public BasisDataTransformer(IWfaModuleController moduleController)
      : base(moduleController)
    {
    }

    /// <summary>
    /// Turns XML text into a BasisXmlModel with no further checks, ready to be passed to
    /// GetIWfaModuleModelFromXmlModel.
    /// </summary>
    public override XmlModel Deserialize(string xmlString)
    {
      // The serializer is built for BasisXmlModel, so the document's root must map to that type or
      // Deserialize throws InvalidOperationException.
      var xSerializer = new XmlSerializer(typeof(BasisXmlModel));
      // Setting XmlResolver to null stops the reader from resolving external resources that the
      // document references.
      var xmlModel = (BasisXmlModel)xSerializer.Deserialize(new XmlTextReader(new StringReader(xmlString)) { XmlResolver = null });

      return xmlModel;
    }

    /// <summary>
    /// Writes the model to the caller's writer, using the serializer that CreateXmlSerializer
    /// returns for this model.
    /// </summary>
    public override void Serialize(XmlModel xmlModel, XmlWriter writer)
    {
      var xSerializer = CreateXmlSerializer(xmlModel);
      // Passing an explicit namespace set means XmlSerializer writes only the declarations listed
      // here, instead of adding its default xsi and xsd prefixes.
      var ns = new XmlSerializerNamespaces();
      // Binds the empty prefix to "AllgemeinerTeil", so elements in that namespace are written
      // unprefixed.
      ns.Add("", "AllgemeinerTeil");
      xSerializer.Serialize(writer, xmlModel, ns);
    }

    /// <summary>
    /// Builds a new module model from a BasisXmlModel in a fixed order: profile, WfaLight, then
    /// Wfa's Problemanalyse, Ziele and Massnahmen, then the Both decision, Abschaetzung and
    /// Vorblatt. Property-change handling is switched on last of all.
    /// </summary>
    public override IWfaModuleModel GetIWfaModuleModelFromXmlModel(XmlModel xmlModel)
    {
      LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

      IWfaModuleModel iModel;
      var basisXmlModel = xmlModel as BasisXmlModel;
      // Any other XmlModel subtype, or null, is logged and answered with null, so callers must
      // check the result.
      if (basisXmlModel == null)
      {
        LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Das xmlModel ist null oder nicht vom Typ BasisXmlModel.");
        return null;
      }

      // Every import starts from a new instance, so answers are set on default elements and are
      // never merged into an existing model.
      iModel = WfaModuleController.CreateIWfaModuleModelInstance();
      // The lookups below search iModel.Data.ChildIParentElements after this call. Wfa is fetched
      // with First, so the method throws if that element is missing.
      iModel.InitializeModel(null);

      // Guid.Parse throws for a null or malformed ExportId, and nothing here catches it.
      iModel.ExportId = Guid.Parse(xmlModel.ExportId);

      // Matches the exact runtime type, so a subclass of ProfilDesVorhabens would not be found.
      var iProfilDesVorhabens = iModel.Data.ChildIParentElements.FirstOrDefault(item => item.GetType() == typeof(ProfilDesVorhabens));
      var profilDesVorhabens = iProfilDesVorhabens as ProfilDesVorhabens;
      // The whole profile block, including Angaben, Beiträge and ArtWfa, is skipped when no
      // ProfilDesVorhabens element exists.
      if (profilDesVorhabens != null)
      {
        ((TextQuestion)iProfilDesVorhabens.Children[0]).Answer = basisXmlModel.Vorhabensbezeichnung;
        // Gefahr, dass XmlAngabenZurWirkungsorientierung noch asynchron (siehe Vorhabensartänderung) abgefeuert wird.
        // Daher die Vorhabensart am Ende noch einmal setzen.
        ((VorhabensartQuestion)iProfilDesVorhabens.Children[1]).Answer = basisXmlModel.Vorhabensart;
        // IsSpecialVorhaben is derived from the Vorhabensart the profile reports after the answer
        // above. It is true for any EU Vorhabensart and for the §59 and §60 resource values.
        // Export reads this flag to drop the years, Angaben, Beiträge and the WfaLight part.
        if (VorhabensartQuestion.GetEUVorhabensarten().Contains(profilDesVorhabens.Vorhabensart) || profilDesVorhabens.Vorhabensart == Lanvarex.Wfa.Modules.Basis.Properties.Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_59 || profilDesVorhabens.Vorhabensart == Lanvarex.Wfa.Modules.Basis.Properties.Resources.Vorhabensart_Vorbelastungen_Gemaess_Paragraph_60)
        {
          profilDesVorhabens.IsSpecialVorhaben = true;
        }
        else
        {
          profilDesVorhabens.IsSpecialVorhaben = false;
        }
        ((VorhabensartQuestion)iProfilDesVorhabens.Children[1]).UIValue = basisXmlModel.Vorhabensart;
        // The positional casts around here assume children 0 to 5 are text, Vorhabensart, text,
        // year and two optional-year questions. short.Parse throws for an empty or non-numeric
        // Laufendes_Finanzjahr, unlike Interne_Evaluierung_Jahr below, which uses TryParse.
        profilDesVorhabens.AlteVorhabensartTemp = basisXmlModel.Vorhabensart;
        ((TextQuestion)iProfilDesVorhabens.Children[2]).Answer = basisXmlModel.Einbringende_Stelle;
        ((YearQuestion)iProfilDesVorhabens.Children[3]).Answer = short.Parse(basisXmlModel.Laufendes_Finanzjahr);
        ((OptionalYearQuestion)iProfilDesVorhabens.Children[4]).Answer = basisXmlModel.Jahr_Begutachtung;
        ((OptionalYearQuestion)iProfilDesVorhabens.Children[5]).Answer = basisXmlModel.Jahr_Inkrafttretung;

        // Each XML Angabe is written into the entry that is currently last, and AddAngabe is
        // called afterwards, so the next pass targets whatever entry that call leaves last.
        foreach (var xmlAngabe in basisXmlModel.AngabenZurWirkungsorientierung)
        {
          // Children is filtered by type, so non-Angabe children do not disturb which entry counts
          // as last. If there is no Angabe entry at all, Last throws.
          var angabe = profilDesVorhabens.AngabenZurWirkungsorientierung.Children.OfType<AngabeZurWirkungsorientierung>().ToList<AngabeZurWirkungsorientierung>().Last<AngabeZurWirkungsorientierung>();

          // deserialization of Ressort, Untergliederung, Wirkungsziel, Massnahme
          try
          {
            ((WertebereichslistenQuestion)(angabe.Children.Single(c => c.ID == "Ressort"))).SetAnswer(WertebereichslistenManager.Ressorts.Single(item => item.Id.ToString() == xmlAngabe.Ressort));
          }
          catch (Exception ex)
          {
            // Single throws when the Ressort id matches no entry in
            // WertebereichslistenManager.Ressorts, or more than one. The exception is only logged,
            // the Ressort answer stays unset and processing moves on to the Untergliederung.
            LogService.LogMessage("WFA Wertebereichslisten 2020, Neue Ids nach Abstimmung mit BMF vergeben");
            LogService.LogMessage("Untergliederung nicht gefunden: " + ex.Message);
            LogService.LogMessage(ex.StackTrace);
          }

          // nur einfache Untergliederung (Id 1, da nun 1, 11, 21,... möglich sind) im Ressort 1 auswählen, da pro Untergliederung 
          // derselbe Wert im 
          // - Attribute von XmlAngabeZurWirkungsorientierung 
          // - und in den WertebereichslistenUntergliederung
          // steht (im Gegensatz zu Wirkungsziel und Massnahme)
          if (xmlAngabe.Untergliederung != "0")
          {
            // "0" means no Untergliederung, and the Wirkungsziel and Massnahme blocks below are
            // then skipped as well. "1" always resolves to the entry with Id 1 and Res_Id 1,
            // whatever the XML Ressort is. For example, Ressort "5" with Untergliederung "1" still
            // selects Id 1 / Res_Id 1.
            if (xmlAngabe.Untergliederung == "1")
            {
              ((WertebereichslistenQuestion)(angabe.Children.Single(c => c.ID == "Untergliederung"))).SetAnswer(
            WertebereichslistenManager.Untergliederungen.Single(item => item.Id.ToString() == "1" && item.Res_Id.ToString() == "1"));
            }
            else
              // Änderung Untergliederungsliste im BMF 07.02.2018
            {
              // Other ids must match both Id and Res_Id, compared as strings. For example,
              // Untergliederung "11" with Ressort "3" selects the entry with Id 11 and Res_Id 3.
              try
              {
                ((WertebereichslistenQuestion)(angabe.Children.Single(c => c.ID == "Untergliederung"))).SetAnswer(
              WertebereichslistenManager.Untergliederungen.Single(item =>
                 item.Id.ToString() == xmlAngabe.Untergliederung &&
                 item.Res_Id.ToString() == xmlAngabe.Ressort));
              }
              catch (Exception ex)
              {
                // A missing or ambiguous Untergliederung leaves that answer unset, and the
                // following lookups still run with the raw XML ids.
                LogService.LogMessage("WFA Wertebereichslisten 2020, Neue Ids nach Abstimmung mit BMF vergeben");
                LogService.LogMessage("Untergliederung nicht gefunden: " + ex.Message);
                LogService.LogMessage(ex.StackTrace);
              }
            }
          }

          // Änderung Wirkungsziel im BMF 07.02.2018, Wegen der neuen Untergliederungslisten die Untergliederung immer mit einbeziehen
          if (xmlAngabe.Untergliederung != "0" && xmlAngabe.Wirkungsziel != "0")
          {
            // Wirkungsziel "1" uses fixed keys Res_id 1 and Untergliederung_Id 1. This branch has
            // no try, so a missing or duplicate list entry makes Single's exception leave the
            // whole method.
            if (xmlAngabe.Wirkungsziel == "1")
            {
              ((WertebereichslistenQuestion)(angabe.Children.Single(c => c.ID == "Wirkungsziel"))).SetAnswer(WertebereichslistenManager.Wirkungsziele.Single(item => item.Id.ToString() == "1" && item.Res_id.ToString() == "1" && item.Untergliederung_Id.ToString() == "1"));
            }
            else
            {
              // Any other Wirkungsziel needs a single entry that matches all three XML ids at
              // once: Wirkungsziel, Ressort and Untergliederung.
              try
              {
                ((WertebereichslistenQuestion)(angabe.Children.Single(c => c.ID == "Wirkungsziel"))).SetAnswer(
              WertebereichslistenManager.Wirkungsziele.Single(item =>
                  item.Id.ToString() == xmlAngabe.Wirkungsziel &&
                  item.Res_id.ToString() == xmlAngabe.Ressort &&
                  item.Untergliederung_Id.ToString() == xmlAngabe.Untergliederung));
              }
              catch (Exception ex)
              {
                // On failure the Wirkungsziel answer stays unset, but the Massnahme lookup below
                // still runs, because its condition checks only the XML strings.
                LogService.LogMessage("WFA Wertebereichslisten 2020, Neue Ids nach Abstimmung mit BMF vergeben");
                LogService.LogMessage("Wirkungsziel nicht gefunden: " + ex.Message);
                LogService.LogMessage(ex.StackTrace);
              }
            }
          }

          // Änderung Massnahmen im BMF 07.02.2018, Wegen der neuen Untergliederungslisten die Untergliederung und das Wirkungsziel immer mit einbeziehen
          if (xmlAngabe.Untergliederung != "0" && xmlAngabe.Wirkungsziel != "0" && xmlAngabe.Massnahme != "0")
          {
            // A Massnahme is only looked up when Untergliederung and Wirkungsziel are also
            // non-zero. Id "1" again uses fixed keys and, like the Wirkungsziel case, sits outside
            // any try.
            if (xmlAngabe.Massnahme == "1")
            {
              ((WertebereichslistenQuestion)(angabe.Children.Single(c => c.ID == "Massnahme"))).SetAnswer(WertebereichslistenManager.Massnahmen.Single(item => item.Id.ToString() == "1" && item.Res_id.ToString() == "1" && item.Untergliederung_Id.ToString() == "1" && item.Wirkungsziel_Id.ToString() == "1"));
            }
            else
            {
              // Any other Massnahme needs a single entry matching all four ids: Massnahme,
              // Ressort, Untergliederung and Wirkungsziel.
              try
              {
                ((WertebereichslistenQuestion)(angabe.Children.Single(c => c.ID == "Massnahme"))).SetAnswer(
              WertebereichslistenManager.Massnahmen.Single(item =>
                  item.Id.ToString() == xmlAngabe.Massnahme &&
                  item.Res_id.ToString() == xmlAngabe.Ressort &&
                  item.Untergliederung_Id.ToString() == xmlAngabe.Untergliederung &&
                  item.Wirkungsziel_Id.ToString() == xmlAngabe.Wirkungsziel));
              }
              catch (Exception ex)
              {
                // On failure the Massnahme answer is left unset and the loop goes on to the next
                // Angabe.
                LogService.LogMessage("WFA Wertebereichslisten 2020, Neue Ids nach Abstimmung mit BMF vergeben");
                LogService.LogMessage("Massnahme nicht gefunden: " + ex.Message);
                LogService.LogMessage(ex.StackTrace);
              }
            }
          }

          // Called once per XML Angabe, even when some of its lookups failed, so the number of
          // calls always equals the number of XML entries.
          profilDesVorhabens.AngabenZurWirkungsorientierung.AddAngabe();
        }

        foreach (var beitrag in basisXmlModel.BeitraegeZuWirkungsziel)
        {
          // Beiträge are passed on as the raw strings from the XML, in document order.
          profilDesVorhabens.BeitraegeZurWirkungsziel.AddBeitrag(beitrag);
        }

        // A missing ArtWfa attribute is treated as NotDefined. Enum.Parse is case-sensitive and
        // throws ArgumentException for a name that is not a member of ArtWfa.
        var artWfaAsString = basisXmlModel.ArtWfa ?? Enum.GetName(typeof(ArtWfa), ArtWfa.NotDefined);
        profilDesVorhabens.ArtWfa = (ArtWfa)Enum.Parse(typeof(ArtWfa), artWfaAsString);

        ArtWfaQuestion artWfaQuestion = (ArtWfaQuestion)profilDesVorhabens.Children.Single(item => item.ID == "ArtWfa");

        // Switches on the string rather than the parsed enum. A numeric string such as "2" passes
        // Enum.Parse but matches no case, so the question keeps its initial state. "Both" sets
        // only the answer text and none of the Is flags.
        switch (artWfaAsString)
        {
          case "NotDefined":
            artWfaQuestion.Answer = null;
            break;
          case "Wfa":
            artWfaQuestion.Answer = ArtWfaQuestion.Wfa;
            artWfaQuestion.IsWfa = true;
            break;
          case "WfaLight":
            artWfaQuestion.Answer = ArtWfaQuestion.WfaLight;
            artWfaQuestion.IsWfaLight = true;
            break;
          case "WfaBuendelung":
            artWfaQuestion.Answer = ArtWfaQuestion.WfaBuendelung;
            artWfaQuestion.IsWfaBuendelung = true;
            break;
          case "Both":
            artWfaQuestion.Answer = ArtWfaQuestion.WfaBoth;
            break;
        }

      }

      // bothIsEnabled records whether any WfaLight text was imported, and bothHaveValues whether
      // any Wfa content was. Only when both are true is ArtWfa forced to Both further down.
      bool bothIsEnabled = false;
      bool bothHaveValues = false;
      // Casting FirstOrDefault's null result gives null, so a model without a WfaLight element
      // skips this block and bothIsEnabled stays false.
      var wfaLight = (WfaLight)iModel.Data.ChildIParentElements.FirstOrDefault(item => item.GetType() == typeof(WfaLight));
      if (wfaLight != null)
      {
        WfaLight tmp = (WfaLight)wfaLight;
        // Questions are addressed by ID here rather than by child position.
        tmp.GetQuestion("Problemanalyse").SetAnswer(basisXmlModel.Problemanalyse);
        tmp.GetQuestion("Ziele").SetAnswer(basisXmlModel.Ziele_WfaLight);
        tmp.GetQuestion("Massnahmen").SetAnswer(basisXmlModel.Massnahmen_WfaLight);
        tmp.GetQuestion("AnmerkungenAuswirkungen").SetAnswer(basisXmlModel.AnmerkungenAuswirkungen);
        tmp.GetQuestion("RechtsvorschriftenEU").SetAnswer(basisXmlModel.RechtsvorschriftenEU);
        tmp.GetQuestion("Normerzeugungsverfahren").SetAnswer(basisXmlModel.Normerzeugungsverfahren);
        tmp.GetQuestion("DatenschutzFolgenabschaetzung").SetAnswer(basisXmlModel.DatenschutzFolgenabschaetzung);

        // True when at least one of the seven WfaLight fields is non-empty. For example, only
        // RechtsvorschriftenEU filled gives true, and all seven null or "" gives false.
        bothIsEnabled = !(string.IsNullOrEmpty(basisXmlModel.Problemanalyse) &&
                        string.IsNullOrEmpty(basisXmlModel.Ziele_WfaLight) &&
                        string.IsNullOrEmpty(basisXmlModel.Massnahmen_WfaLight) &&
                        string.IsNullOrEmpty(basisXmlModel.AnmerkungenAuswirkungen) &&
                        string.IsNullOrEmpty(basisXmlModel.RechtsvorschriftenEU) &&
                        string.IsNullOrEmpty(basisXmlModel.Normerzeugungsverfahren) &&
                        string.IsNullOrEmpty(basisXmlModel.DatenschutzFolgenabschaetzung));

        // A WfaLight section with no imported text is disabled.
        tmp.IsEnabled = bothIsEnabled;
      }

      // First throws InvalidOperationException if no child has ID "Wfa", unlike the FirstOrDefault
      // lookups above.
      Lanvarex.Wfa.Modules.Basis.Models.Wfa wfa = (Lanvarex.Wfa.Modules.Basis.Models.Wfa)iModel.Data.ChildIParentElements.First(item => item.ID == "Wfa");

      // tmpWfaChild is reused below for the Ziele and Massnahmen containers.
      IParentElement tmpWfaChild = wfa.Problemanalyse;

      // Problemdefinition und Alternativen zu Nullszenario
      ((TextQuestionTextTop)tmpWfaChild.Children[0]).Answer = basisXmlModel.Problemdefinition;
      ((TextQuestionTextTop)tmpWfaChild.Children[1]).Answer = basisXmlModel.Nullszenario_Alternativen;
      ((TextQuestionTextTop)tmpWfaChild.Children[2]).Answer = basisXmlModel.EU_Assessment;

      short tmpShort;
      // Empty, non-numeric or out-of-range values such as "40000" leave the year question
      // untouched. A parsed value is written back in normalized form, so "0042" becomes "42".
      if (short.TryParse(basisXmlModel.Interne_Evaluierung_Jahr, out tmpShort))
      {
        ((OptionalYearQuestion)tmpWfaChild.Children[3]).Answer = tmpShort.ToString();
      }
      ((TextQuestionTextTop)tmpWfaChild.Children[4]).Answer = basisXmlModel.Interne_Evaluierung_Planung;
      ((TextQuestion)tmpWfaChild.Children[5]).Answer = basisXmlModel.Interne_Evaluierung;

      // Counts the raw Interne_Evaluierung_Jahr string as content even when TryParse above
      // rejected it.
      bothHaveValues = !(string.IsNullOrEmpty(basisXmlModel.Problemdefinition) &&
                      string.IsNullOrEmpty(basisXmlModel.Nullszenario_Alternativen) &&
                      string.IsNullOrEmpty(basisXmlModel.EU_Assessment) &&
                      string.IsNullOrEmpty(basisXmlModel.Interne_Evaluierung_Jahr) &&
                      string.IsNullOrEmpty(basisXmlModel.Interne_Evaluierung_Planung) &&
                      string.IsNullOrEmpty(basisXmlModel.Interne_Evaluierung));

      // wfa.IsEnabled reflects only these Problemanalyse fields. The Ziele and Massnahmen checks
      // below update bothHaveValues only for the Both decision at the end.
      wfa.IsEnabled = bothHaveValues;

      // Ziele
      if (basisXmlModel.Ziele.Count > 0)
      {
        tmpWfaChild = wfa.Ziele;
        int zielElementNr = 0;
        // Ziele are created before Massnahmen on purpose, because the MassnahmeZiele links further
        // down look them up by number.
        foreach (var xmlZiel in basisXmlModel.Ziele)
        {
          // Numbering starts at 1 and follows document order. These are the numbers that
          // MassnahmeZiel references are resolved against, and that export turns back into
          // positions.
          zielElementNr += 1;

          // The new Ziel gets the container's ID and its number. Answers go into children 0, 1 and
          // 3; child 2 is left as created.
          var tmpZiel = new Ziel(tmpWfaChild.ID, zielElementNr);
          ((TextQuestion)tmpZiel.Children[0]).Answer = xmlZiel.Bezeichnung;
          ((TextQuestion)tmpZiel.Children[1]).Answer = xmlZiel.Zielverfolgung;
          ((TextQuestion)tmpZiel.Children[3]).Answer = xmlZiel.Beschreibung;

          // Once true, bothHaveValues stays true; a Ziel adds to it when any of its three texts is
          // non-empty.
          bothHaveValues = bothHaveValues || !(string.IsNullOrEmpty(xmlZiel.Bezeichnung) &&
            string.IsNullOrEmpty(xmlZiel.Zielverfolgung) &&
            string.IsNullOrEmpty(xmlZiel.Beschreibung));

          tmpWfaChild.Children.Add(tmpZiel);

          // Erfolge
          int erfolgElementNr = 0;
          // Erfolg numbers restart at 1 for each Ziel and are combined with that Ziel's ID.
          foreach (var xmlZielErfolg in xmlZiel.Erfolge)
          {
            erfolgElementNr += 1;

            var tmpZielErfolg = new Erfolg(tmpZiel.ID, erfolgElementNr);
            ((TextQuestion)tmpZielErfolg.Children[0]).Answer = xmlZielErfolg.Ausgangswert;
            ((TextQuestion)tmpZielErfolg.Children[1]).Answer = xmlZielErfolg.Zielwert;
            // The flag is set only after both answers have been assigned.
            tmpZielErfolg.ReadyToRaiseModelPropertyChangedEvent = true;

            // Erfolge are attached to their Ziel after the Ziel itself is already in the
            // container.
            tmpZiel.Children.Add(tmpZielErfolg);

            // Either an Ausgangswert or a Zielwert is enough to count as Wfa content.
            bothHaveValues = bothHaveValues || !(string.IsNullOrEmpty(xmlZielErfolg.Ausgangswert) && string.IsNullOrEmpty(xmlZielErfolg.Zielwert));
          }

          // The Ziel's flag is set after all its Erfolge have been added.
          tmpZiel.ReadyToRaiseModelPropertyChangedEvent = true;
        }
      }

      // Massnahmen
      if (basisXmlModel.Massnahmen.Count > 0)
      {
        tmpWfaChild = wfa.Massnahmen;
        int massnahmeElementNr = 0;
        foreach (var xmlMassnahme in basisXmlModel.Massnahmen)
        {
          // Massnahme numbers start at 1 in document order, independently of the Ziel numbers.
          massnahmeElementNr += 1;

          var tmpMassnahme = new Lanvarex.Wfa.Modules.Basis.Models.Massnahme(tmpWfaChild.ID, massnahmeElementNr);
          ((TextQuestion)tmpMassnahme.Children[0]).Answer = xmlMassnahme.Bezeichnung;
          ((TextQuestion)tmpMassnahme.Children[1]).Answer = xmlMassnahme.Beschreibung;

          // Like Ziele, a Massnahme counts as content when either Bezeichnung or Beschreibung is
          // non-empty.
          bothHaveValues = bothHaveValues || !(string.IsNullOrEmpty(xmlMassnahme.Bezeichnung) && string.IsNullOrEmpty(xmlMassnahme.Beschreibung));

          tmpWfaChild.Children.Add(tmpMassnahme);

          // Erfolge
          int erfolgElementNr = 0;
          foreach (var xmlMassnahmeErfolg in xmlMassnahme.Erfolge)
          {
            erfolgElementNr += 1;

            // MassnahmeErfolg numbering restarts at 1 for each Massnahme and uses the Massnahme's
            // ID.
            var tmpMassnahmeErfolg = new MassnahmeErfolg(tmpMassnahme.ID, erfolgElementNr);
            ((TextQuestion)tmpMassnahmeErfolg.Children[0]).Answer = xmlMassnahmeErfolg.Ausgangswert;
            ((TextQuestion)tmpMassnahmeErfolg.Children[1]).Answer = xmlMassnahmeErfolg.Zielwert;
            tmpMassnahmeErfolg.ReadyToRaiseModelPropertyChangedEvent = true;

            tmpMassnahme.Children.Add(tmpMassnahmeErfolg);

            bothHaveValues = bothHaveValues || !(string.IsNullOrEmpty(xmlMassnahmeErfolg.Ausgangswert) && string.IsNullOrEmpty(xmlMassnahmeErfolg.Zielwert));
          }

          // MassnahmeZiele
          if (xmlMassnahme.MassnahmeZiele.Count > 0)
          {
            // Any MassnahmeZiel reference at all counts as Wfa content, whether or not it resolves
            // to a Ziel.
            bothHaveValues = true; // Materielle WFA
            var tmpZiele = wfa.Ziele;
            foreach (var xmlMassnahmeZiel in xmlMassnahme.MassnahmeZiele)
            {
              int massnahmeZielNumber;
              // Numbers that do not parse as int are ignored.
              if (int.TryParse(xmlMassnahmeZiel.Number, out massnahmeZielNumber))
              {
                // Links every Ziel whose Number equals the reference. For example, "2" links the
                // second imported Ziel, and "7" with only three Ziele links nothing.
                foreach (Ziel ziel in tmpZiele.Children)
                {
                  if (ziel.Number == massnahmeZielNumber)
                  {
                    tmpMassnahme.ListeDerZiele.Add(ziel);
                  }
                }
              }
            }
          }

          // Set after the Erfolge and Ziel links are in place, matching the order used for Ziele.
          tmpMassnahme.ReadyToRaiseModelPropertyChangedEvent = true;

        }
      }

      // The non-short-circuit & gives the same result as && here, since both operands are plain
      // bools. For example, a filled WfaLight Problemanalyse plus one Ziel with a Bezeichnung
      // results in Both.
      if (bothIsEnabled & bothHaveValues)
      {
        // Overrides the ArtWfa parsed earlier, but leaves artWfaQuestion's Answer and flags as the
        // switch set them.
        var basisModel = iModel as BasisModel;
        basisModel.ProfilDesVorhabens.WfaAndWfaLightHaveValues = true;
        basisModel.ProfilDesVorhabens.ArtWfa = ArtWfa.Both;
      }

      var iParentElement = profilDesVorhabens.Abschaetzung;
      // Abschaetzung & Völlige Alternativlosigkeit
      if (iParentElement != null)
      {
        // Each call fills a question only if one with that ID exists and is a
        // YesNoUnknownQuestion, so absent modules are skipped without error.
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_ModulFinanz", basisXmlModel.Abschaetzung_ModulFinanz);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_ModulMakrooekonomie", basisXmlModel.Abschaetzung_ModulMakrooekonomie);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_ModulMikrooekonomie", basisXmlModel.Abschaetzung_ModulMikrooekonomie);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_Umwelt", basisXmlModel.Abschaetzung_Umwelt);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_NatuerlichePersonen", basisXmlModel.Abschaetzung_NatuerlichePersonen);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_Konsumenten", basisXmlModel.Abschaetzung_Konsumenten);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_ModulVerwaltungskostenBuerger", basisXmlModel.Abschaetzung_ModulVerwaltungskostenBuerger);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_Arbeitnehmer", basisXmlModel.Abschaetzung_Arbeitnehmer);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_EU2020Sozialzielgruppe", basisXmlModel.Abschaetzung_EU2020Sozialzielgruppe);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_UnbezahlteArbeit", basisXmlModel.Abschaetzung_UnbezahlteArbeit);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_Arme", basisXmlModel.Abschaetzung_Arme);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_KinderJugend", basisXmlModel.Abschaetzung_KinderJugend);
        SetAbschaetzungAnswer(iParentElement, "Abschaetzung_ModulGleichstellung2", basisXmlModel.Abschaetzung_ModulGleichstellung2);
      }

      // Vorblatt answers are assigned by position 0 to 6; child 5 receives the
      // Normerzeugungsverfahren explanation.
      var p = wfa.Vorblatt;
      if (p != null)
      {
        ((TextQuestionTextTop)p.Children[0]).Answer = basisXmlModel.Vorblatt_Ziele;
        ((TextQuestionTextTop)p.Children[1]).Answer = basisXmlModel.Vorblatt_Massnahmen;
        ((TextQuestionTextTop)p.Children[2]).Answer = basisXmlModel.Vorblatt_WesentlicheAuswirkungen;
        ((TextQuestionTextTop)p.Children[3]).Answer = basisXmlModel.Vorblatt_EU;
        ((TextQuestionTextTop)p.Children[4]).Answer = basisXmlModel.Vorblatt_Normerzeugungsverfahren;
        ((TextQuestionTextTop)p.Children[5]).Answer = basisXmlModel.Vorblatt_NormerzeugungsverfahrenErlaeuterung;
        ((TextQuestionTextTop)p.Children[6]).Answer = basisXmlModel.Vorblatt_DatenschutzFolgenabschaetzung;
      }

      // Called only after every answer above has been assigned, so none of those assignments
      // happen while the handler is active.
      iModel.ActivateModelPropertyChangedEventHandler();

      LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) +
        "Das Model des Moduls Basis wurde erstellt.");

      return iModel;
    }

    /// <summary>
    /// Looks the question up by ID and sets its nullable-bool answer from the string. It does
    /// nothing when no child has that ID or the child is not a YesNoUnknownQuestion.
    /// </summary>
    private void SetAbschaetzungAnswer(IParentElement parent, string questionId, string value)
    {
      var question = parent.Children.FirstOrDefault(item => item.ID == questionId) as YesNoUnknownQuestion;

      if (question != null)
      {
        question.Answer = GetNullableBoolFromString(value);
      }
    }

    /// <summary>
    /// Builds a BasisXmlModel from the live model, reading answers by element ID rather than
    /// position. Whole sections are left out depending on the Vorhaben flags and ArtWfa, and only
    /// enabled Ziele and Massnahmen are written, with their cross-references renumbered.
    /// </summary>
    public override XmlModel GetXmlModelFromIWfaModuleModel(IWfaModuleModel model)
    {
      LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

      // ExportId, Name and TypeId are always written. When the model has no children, only these
      // three fields are filled.
      var xmlModel = new BasisXmlModel();
      xmlModel.ExportId = model.ExportId.ToString();
      xmlModel.Name = model.Name;
      xmlModel.TypeId = model.TypeId;

      var children = model.Data.ChildIParentElements;

      if (children != null && children.Count > 0)
      {
        var profilDesVorhabens = children.FirstOrDefault(item => item.ID == "ProfilDesVorhabens") as ProfilDesVorhabens;

        // Computed once from the current Vorhabensart. It governs twelve of the thirteen
        // Abschaetzung fields below; ModulFinanz is written regardless.
        var isExclusiveVorhaben = ProfilDesVorhabens.IsExclusiveVorhaben(profilDesVorhabens.Vorhabensart);
        var isSpecialVorhaben = profilDesVorhabens.IsSpecialVorhaben;
        // The ID lookups use FirstOrDefault but read .Value directly, so each of these elements
        // must exist.
        xmlModel.Vorhabensart = profilDesVorhabens.Children.FirstOrDefault(item => item.ID == "Vorhabensart").Value;
        xmlModel.Vorhabensbezeichnung = profilDesVorhabens.Children.FirstOrDefault(item => item.ID == "Vorhabensbezeichnung").Value;
        xmlModel.Einbringende_Stelle = profilDesVorhabens.Children.FirstOrDefault(item => item.ID == "Einbringende_Stelle").Value;
        xmlModel.Laufendes_Finanzjahr = profilDesVorhabens.Children.FirstOrDefault(item => item.ID == "Laufendes_Finanzjahr").Value;
        xmlModel.HashID = profilDesVorhabens.HashID.ToString();
        // Writes the enum member name, which the import reads back with Enum.Parse.
        xmlModel.ArtWfa = Enum.GetName(typeof(ArtWfa), profilDesVorhabens.ArtWfa);

        // Special Vorhaben, as set on import or by the profile, export no years, Angaben or
        // Beiträge.
        if (!isSpecialVorhaben)
        {
          xmlModel.Jahr_Begutachtung = profilDesVorhabens.Children.FirstOrDefault(item => item.ID == "Jahr_Begutachtung").Value;
          xmlModel.Jahr_Inkrafttretung = profilDesVorhabens.Children.FirstOrDefault(item => item.ID == "Jahr_Inkrafttretung").Value;

          // Angaben zur Wirkungsorientierung
          foreach (var item in profilDesVorhabens.AngabenZurWirkungsorientierung.Children.OfType<AngabeZurWirkungsorientierung>())
          {
            // Entries reporting IsEmpty are not written, so no XmlAngabe is created for them.
            if (!item.IsEmpty)
            {
              var xmlAngabeZurWirkungsorientierung = new XmlAngabeZurWirkungsorientierung();
              // Ids are written with ToString, the same form that the import compares against in
              // its Single lookups.
              xmlAngabeZurWirkungsorientierung.Ressort = ((WertebereichslistenQuestion)(item.Children.Single(c => c.ID == "Ressort"))).Answer.Id.ToString();
              xmlAngabeZurWirkungsorientierung.Untergliederung = ((WertebereichslistenQuestion)(item.Children.Single(c => c.ID == "Untergliederung"))).Answer.Id.ToString();
              xmlAngabeZurWirkungsorientierung.Wirkungsziel = ((WertebereichslistenQuestion)(item.Children.Single(c => c.ID == "Wirkungsziel"))).Answer.Id.ToString();
              xmlAngabeZurWirkungsorientierung.Massnahme = ((WertebereichslistenQuestion)(item.Children.Single(c => c.ID == "Massnahme"))).Answer.Id.ToString();

              xmlModel.AngabenZurWirkungsorientierung.Add(xmlAngabeZurWirkungsorientierung);
            }
          }

          //Beiträge zu Wirkungsziel
          foreach (var item in profilDesVorhabens.BeitraegeZurWirkungsziel.Children)
          {
            // Each Beitrag is exported as its Value string, in child order.
            xmlModel.BeitraegeZuWirkungsziel.Add(item.Value);
          }
        }

        // Abschätzung der Auswirkungen
        var tmp = profilDesVorhabens.Abschaetzung;

        // Always exported, without the null check and exclusivity test used for the other
        // Abschaetzung fields.
        xmlModel.Abschaetzung_ModulFinanz = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_ModulFinanz").Value;

        var element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_ModulMakrooekonomie");
        // For an exclusive Vorhaben, this and the following Abschaetzung fields keep their default
        // values in the XML model.
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_ModulMakrooekonomie = element.Value;

        element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_ModulMikrooekonomie");
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_ModulMikrooekonomie = element.Value;

        element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_Umwelt");
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_Umwelt = element.Value;

        element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_NatuerlichePersonen");
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_NatuerlichePersonen = element.Value;

        element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_Konsumenten");
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_Konsumenten = element.Value;

        element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_ModulVerwaltungskostenBuerger");
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_ModulVerwaltungskostenBuerger = element.Value;

        element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_Arbeitnehmer");
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_Arbeitnehmer = element.Value;

        element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_EU2020Sozialzielgruppe");
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_EU2020Sozialzielgruppe = element.Value;

        element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_UnbezahlteArbeit");
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_UnbezahlteArbeit = element.Value;

        element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_Arme");
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_Arme = element.Value;

        element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_KinderJugend");
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_KinderJugend = element.Value;

        element = tmp.Children.FirstOrDefault(item => item.ID == "Abschaetzung_ModulGleichstellung2");
        if (element != null && !isExclusiveVorhaben)
          xmlModel.Abschaetzung_ModulGleichstellung2 = element.Value;

        // WfaLight text is exported only for non-special Vorhaben whose ArtWfa is Both or
        // WfaLight.
        if (!isSpecialVorhaben)
        {
          var wfaLight = (WfaLight)model.Data.ChildIParentElements.FirstOrDefault(item => item.GetType() == typeof(WfaLight));
          if (wfaLight != null && (profilDesVorhabens.ArtWfa == ArtWfa.Both || profilDesVorhabens.ArtWfa == ArtWfa.WfaLight))
          {
            var elementLight = wfaLight.Children.FirstOrDefault(item => item.ID == "Problemanalyse");
            if (elementLight != null)
            {
              xmlModel.Problemanalyse = elementLight.Value;
            }
            elementLight = wfaLight.Children.FirstOrDefault(item => item.ID == "Ziele");
            if (elementLight != null)
            {
              xmlModel.Ziele_WfaLight = elementLight.Value;
            }
            elementLight = wfaLight.Children.FirstOrDefault(item => item.ID == "Massnahmen");
            if (elementLight != null)
            {
              xmlModel.Massnahmen_WfaLight = elementLight.Value;
            }
            elementLight = wfaLight.Children.FirstOrDefault(item => item.ID == "AnmerkungenAuswirkungen");
            if (elementLight != null)
            {
              xmlModel.AnmerkungenAuswirkungen = elementLight.Value;
            }
            // For the §58 Vorhabensart the last three WfaLight fields are left out, while the
            // first four are still written.
            if (profilDesVorhabens.Vorhabensart != Lanvarex.Wfa.Modules.Basis.Properties.Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_58)
            {
              elementLight = wfaLight.Children.FirstOrDefault(item => item.ID == "RechtsvorschriftenEU");
              if (elementLight != null)
              {
                xmlModel.RechtsvorschriftenEU = elementLight.Value;
              }
              elementLight = wfaLight.Children.FirstOrDefault(item => item.ID == "Normerzeugungsverfahren");
              if (elementLight != null)
              {
                xmlModel.Normerzeugungsverfahren = elementLight.Value;
              }
              elementLight = wfaLight.Children.FirstOrDefault(item => item.ID == "DatenschutzFolgenabschaetzung");
              if (elementLight != null)
              {
                xmlModel.DatenschutzFolgenabschaetzung = elementLight.Value;
              }
            }
          }
        }

        // First throws if no child has ID "Wfa".
        var wfa = (Lanvarex.Wfa.Modules.Basis.Models.Wfa)children.First(item => item.ID == "Wfa");

        // Problemanalyse
        if (profilDesVorhabens.ArtWfa == ArtWfa.Both || profilDesVorhabens.ArtWfa == ArtWfa.Wfa || profilDesVorhabens.ArtWfa == ArtWfa.WfaBuendelung)
        {
          // The Problemanalyse fields are exported only for ArtWfa Both, Wfa or WfaBuendelung; the
          // same condition guards Ziele and Massnahmen below.
          var problemanalyse = wfa.Problemanalyse;
          xmlModel.Problemdefinition = problemanalyse.Children.FirstOrDefault(item => item.ID == "Problemdefinition").Value;
          xmlModel.Nullszenario_Alternativen = problemanalyse.Children.FirstOrDefault(item => item.ID == "Nullszenario_Alternativen").Value;
          xmlModel.EU_Assessment = problemanalyse.Children.FirstOrDefault(item => item.ID == "EU_Assessment").Value;
          xmlModel.Interne_Evaluierung = problemanalyse.Children.FirstOrDefault(item => item.ID == "Interne_Evaluierung").Value;
          // The quarter is always written as an empty string; only the year and the planning text
          // carry evaluation timing.
          xmlModel.Interne_Evaluierung_Quartal = "";
          // The year is exported as its raw string. On reimport it is accepted only if it parses
          // as a short.
          xmlModel.Interne_Evaluierung_Jahr = problemanalyse.Children.FirstOrDefault(item => item.ID == "Interne_Evaluierung_Jahr").Value;
          xmlModel.Interne_Evaluierung_Planung = problemanalyse.Children.FirstOrDefault(item => item.ID == "Interne_Evaluierung_Planung").Value;
        }

        // Replaced with a new, empty collection before the ArtWfa check, so Ziele is an empty list
        // rather than missing when the Wfa part is not exported.
        xmlModel.Ziele = new ObservableCollection<XmlZiel>();
        // Holds each exported Ziel's Number in export order; its index plus one is the number a
        // Massnahme reference will carry.
        var exportedZielNumbers = new System.Collections.Generic.List<int>();

        // Ziele
        var targets = wfa.Ziele;
        if (targets != null && (profilDesVorhabens.ArtWfa == ArtWfa.Both || profilDesVorhabens.ArtWfa == ArtWfa.Wfa || profilDesVorhabens.ArtWfa == ArtWfa.WfaBuendelung))
        {
          foreach (var target in targets.ChildIParentElements)
          {
            // Disabled Ziele are skipped. The Ziel numbers referenced by the Massnahmen are
            // written as positions among the exported Ziele, matching the numbering on reimport.
            if (!target.IsEnabled)
            {
              continue;
            }
            var xmlZiel = new XmlZiel();

            var childElements = target.Children;
            xmlZiel.Bezeichnung = childElements.FirstOrDefault(item => item.ID == "Bezeichnung").Value;
            xmlZiel.Zielverfolgung = childElements.FirstOrDefault(item => item.ID == "Zielverfolgung").Value;
            xmlZiel.Beschreibung = childElements.FirstOrDefault(item => item.ID == "Beschreibung").Value;

            var iParentElements = target.ChildIParentElements;
            foreach (var iParentElement in iParentElements)
            {
              // Only children whose exact type is Erfolg are exported as Ziel Erfolge.
              if (iParentElement.GetType() == typeof(Erfolg))
              {
                var xmlZielErfolg = new XmlZielErfolg();

                var iElements = iParentElement.Children;
                xmlZielErfolg.Ausgangswert = iElements.FirstOrDefault(item => item.ID == "Ausgangswert").Value;
                xmlZielErfolg.Zielwert = iElements.FirstOrDefault(item => item.ID == "Zielwert").Value;

                xmlZiel.Erfolge.Add(xmlZielErfolg);
              }
            }

            xmlModel.Ziele.Add(xmlZiel);
            // The number is recorded only after the Ziel has been added, so list positions line up
            // with xmlModel.Ziele.
            exportedZielNumbers.Add(((Ziel)target).Number);
          }
        }

        // Reset like Ziele, so the list is empty rather than missing when the Wfa part is skipped.
        xmlModel.Massnahmen = new ObservableCollection<XmlMassnahme>();

        // Massnahmen
        var massnahmen = wfa.Massnahmen;
        if (massnahmen != null && (profilDesVorhabens.ArtWfa == ArtWfa.Both || profilDesVorhabens.ArtWfa == ArtWfa.Wfa || profilDesVorhabens.ArtWfa == ArtWfa.WfaBuendelung))
        {
          foreach (var massnahme in massnahmen.ChildIParentElements)
          {
            // Disabled Massnahmen are omitted, together with their Erfolge and Ziel links.
            if (!massnahme.IsEnabled)
            {
              continue;
            }
            var xmlMassnahme = new XmlMassnahme();

            var childElements = massnahme.Children;
            xmlMassnahme.Bezeichnung = childElements.FirstOrDefault(item => item.ID == "Bezeichnung").Value;
            xmlMassnahme.Beschreibung = childElements.FirstOrDefault(item => item.ID == "Beschreibung").Value;

            var iParentElements = massnahme.ChildIParentElements;
            foreach (var iParentElement in iParentElements)
            {
              // Only children whose exact type is MassnahmeErfolg are exported.
              if (iParentElement.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.MassnahmeErfolg))
              {
                var xmlMassnahmeErfolg = new XmlMassnahmeErfolg();

                var iElements = iParentElement.Children;
                xmlMassnahmeErfolg.Ausgangswert = iElements.FirstOrDefault(item => item.ID == "Ausgangswert").Value;
                xmlMassnahmeErfolg.Zielwert = iElements.FirstOrDefault(item => item.ID == "Zielwert").Value;

                xmlMassnahme.Erfolge.Add(xmlMassnahmeErfolg);
              }
            }

            // Bei der Deserialisierung wird XmlMassnahme.ListeDerZiele aus XmlMassnahme.MassnahmeZiele geholt.
            // Einzelne Masznahmenziele können im Wfa-Fragebogenelement "Ziele" noch gelöscht werden.
            // Daher ist die Serialisierung von XmlMassnahme.ListeDerZiele nicht mehr der führende Wert.
            foreach (var item in ((Lanvarex.Wfa.Modules.Basis.Models.Massnahme)massnahme).ListeDerZiele)
            {
              // Maps the Ziel's internal Number to its 1-based position among the exported Ziele.
              // For example, with Ziele numbered 1, 2 and 3 and Ziel 2 disabled, the list is [1,
              // 3]. A link to Ziel 3 then has position 1 and is written as "2", which the import
              // matches to the second Ziel it creates.
              var zielPosition = exportedZielNumbers.IndexOf(item.Number);
              // A linked Ziel that was not exported, such as disabled Ziel 2 in that example,
              // gives -1 and the link is dropped.
              if (zielPosition < 0)
              {
                continue;
              }
              var xmlMassnahmeZiel = new XmlMassnahmeZiel();
              xmlMassnahmeZiel.Number = (zielPosition + 1).ToString();
              xmlMassnahme.MassnahmeZiele.Add(xmlMassnahmeZiel);
            }

            xmlModel.Massnahmen.Add(xmlMassnahme);
          }
        }

        // The Vorblatt is exported only when the profile does not mark the Vorhaben as one without
        // a Vorblatt.
        if (!profilDesVorhabens.IsNonVorblattVorhaben)
        {
          var vorblatt = wfa.Vorblatt;
          xmlModel.Vorblatt_Ziele = vorblatt.Children.FirstOrDefault(item => item.ID == "Vorblatt_Ziele").Value;
          xmlModel.Vorblatt_Massnahmen = vorblatt.Children.FirstOrDefault(item => item.ID == "Vorblatt_Massnahmen").Value;
          xmlModel.Vorblatt_WesentlicheAuswirkungen = vorblatt.Children.FirstOrDefault(item => item.ID == "Vorblatt_WesentlicheAuswirkungen").Value;
          xmlModel.Vorblatt_EU = vorblatt.Children.FirstOrDefault(item => item.ID == "Vorblatt_EU").Value;
          xmlModel.Vorblatt_Normerzeugungsverfahren = vorblatt.Children.FirstOrDefault(item => item.ID == "Vorblatt_Normerzeugungsverfahren").Value;
          xmlModel.Vorblatt_NormerzeugungsverfahrenErlaeuterung = vorblatt.Children.FirstOrDefault(item => item.ID == "Vorblatt_WesentlicheAuswirkungenErlaeuterung").Value;
          xmlModel.Vorblatt_DatenschutzFolgenabschaetzung = vorblatt.Children.FirstOrDefault(item => item.ID == "Vorblatt_DatenschutzFolgenabschaetzung").Value;
        }

      }
      LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) +
        "Das XmlModel des Moduls Basis wurde erstellt.");

      return xmlModel;
    }

  }
}
