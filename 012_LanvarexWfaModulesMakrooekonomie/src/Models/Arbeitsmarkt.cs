  /*
   * Builds the labour-market section of a questionnaire as a parent element with these children: a
   * read-only employment-effects table, a foreigners text and table, and two yes/no/unknown
   * decisions that each control a text and a table. The constructor adds all children in a fixed
   * order. It wires each decision's PropertyChanged event to a handler that finds the dependent
   * text and table in Children by ID and switches them on or off. IsEmpty reads answers back
   * through GetQuestion by ID, starting with IsEmptyNachfrage, which inspects the investment,
   * consumption and export parts of the model passed to the constructor.
   */
  using System;
  using System.Linq;
  using System.Xaml;
  using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
  using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire;
  using Lanvarex.Wfa.Modules.Makrooekonomie.Properties;
  using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

  namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models
  {
    public class Arbeitsmarkt : ParentElement
    {
      /// <summary>
      /// Set once in the constructor. IsEmptyNachfrage reads Investitionen, Konsum and Exporte from
      /// it.
      /// </summary>
      private MakrooekonomieModel model;

      public override string Name
      {
        get
        {
          return Resources.Arbeitsmarkt;
        }
      }

      public AuswirkungenBeschaeftigungTable AuswirkungenBeschaeftigung { get; set; }

      /// <summary>
      /// Checks four blocks in order: demand side, foreigners, Frau/Mann, then Arbeitslose. Each
      /// block runs only while result is still true, so the first block with content decides and
      /// the rest are skipped. The employment-effects table with ID AM_QualitativeAuswirkung is
      /// never consulted here.
      /// </summary>
      public bool IsEmpty
      {
        get
        {
          bool result = true;
          FlexibleThreeColumnAnswer answer = null;

          result = this.IsEmptyNachfrage;

          if (result)
          {
            // The cast requires the child with this ID to be a FlexibleThreeColumnTable. A null
            // Answer counts as empty. All returns true for an empty Details list, so a table with
            // no rows also counts as empty. The table counts as filled only if at least one row
            // reports IsEmpty false.
            answer = ((FlexibleThreeColumnTable)this.GetQuestion("AM_AuswirkungAuslaenderTabelle")).Answer;
            if (!string.IsNullOrEmpty(this.GetQuestion("AM_AnzahlAuslaenderText").Value)
              || (answer != null && !answer.Details.All((FlexibleThreeColumnDetailAnswer row) => row.IsEmpty)))
            {
              result = false;
            }
          }

          if (result)
          {
            // Both sides are upper-cased before comparing, so "True" and "true" both match "TRUE".
            // Any other value, including an unknown answer, skips the whole block.
            if (this.GetQuestion("AM_BeschaeftigungFrauMannEntscheidung").Value.ToUpper() == bool.TrueString.ToUpper())
            {
              // Only the text's IsEnabled is tested, and the handler keeps it in step with the
              // table's. While the decision is not yes, both are disabled and this block adds
              // nothing, even if they still hold values.
              if (this.GetQuestion("AM_BeschaeftigungFrauMannAnzahlText").IsEnabled)
              {
                answer = ((FlexibleThreeColumnTable)this.GetQuestion("AM_BeschaeftigungFrauMannAnzahlTabelle")).Answer;
                if (!string.IsNullOrEmpty(this.GetQuestion("AM_BeschaeftigungFrauMannAnzahlText").Value)
                  || (answer != null && !answer.Details.All((FlexibleThreeColumnDetailAnswer row) => row.IsEmpty)))
                {
                  result = false;
                }
              }
            }
          }

          if (result)
          {
            // Same pattern as the Frau/Mann block, applied to the unemployment decision and its
            // text and table.
            if (this.GetQuestion("AM_ArbeitsloseEntscheidung").Value.ToUpper() == bool.TrueString.ToUpper())
            {
              if (this.GetQuestion("AM_ArbeitsloseText").IsEnabled)
              {
                answer = ((FlexibleThreeColumnTable)this.GetQuestion("AM_ArbeitsloseTabelle")).Answer;
                if (!string.IsNullOrEmpty(this.GetQuestion("AM_ArbeitsloseText").Value)
                  || (answer != null && !answer.Details.All((FlexibleThreeColumnDetailAnswer row) => row.IsEmpty)))
                {
                  result = false;
                }
              }
            }
          }

          return result;
        }
      }

      public bool IsEmptyNachfrage
      {
        get
        {
          bool result = true;

          // Each of the five parts counts as empty when it is not relevant or its Ausmass answer
          // is empty. The negated conjunction makes result false as soon as one relevant part has
          // an answer. For example, if Exporte.IsRelevant is true and Exporte.Ausmass is filled,
          // the result is false whatever the other four hold.
          if (!((!this.model.Investitionen.IsOeffentlichRelevant || this.model.Investitionen.AusmassOeffentlich.Answer.IsEmpty)
            && (!this.model.Investitionen.IsPrivatRelevant || this.model.Investitionen.AusmassPrivat.Answer.IsEmpty)
            && (!this.model.Konsum.IsOeffentlichRelevant || this.model.Konsum.AusmassOeffentlich.Answer.IsEmpty)
            && (!this.model.Konsum.IsPrivatRelevant || this.model.Konsum.AusmassPrivat.Answer.IsEmpty)
            && (!this.model.Exporte.IsRelevant || this.model.Exporte.Ausmass.Answer.IsEmpty)))
          {
            result = false;
          }

          return result;
        }
      }

      /// <summary>
      /// "AM" is the prefix that every child ID below uses. The section itself starts disabled at
      /// hierarchy level 0, and UserFriendlyName copies the localized Name.
      /// </summary>
      public Arbeitsmarkt(MakrooekonomieModel model)
      {
        this.ID = "AM";
        this.IsEnabled = false;
        this.HierarchyLevel = 0;
        this.UserFriendlyName = this.Name;

        this.model = model;

        #region Quantitative Auswirkungen Beschaeftigung

        // Receives the model so the table can build its content from it. It is also exposed
        // through AuswirkungenBeschaeftigung, and it is read-only for the user.
        AuswirkungenBeschaeftigungTable auswirkungBeschaeftigungTable = new AuswirkungenBeschaeftigungTable(model)
        {
          ID = "AM_QualitativeAuswirkung",
          Query = Resources.ArbeitsmarktAnzahlUnselbstaendigeText,
          Remark = Resources.ArbeitsmarktAnzahlUnselbstaendigeRemark,
          HelpText = Resources.ArbeitsmarktAnzahlUnselbstaendigeInfo,
          TableTitle1 = Resources.ArbeitsmarktTabelleQuantitativeAuswirkungTitel1,
          TableTitle2 = Resources.ArbeitsmarktTabelleQuantitativeAuswirkungTitel2,
          IsReadOnly = true,
          IsEnabled = true
        };

        this.AuswirkungenBeschaeftigung = auswirkungBeschaeftigungTable;

        Children.Add(this.AuswirkungenBeschaeftigung);
        #endregion

        #region Auslaender

        // Unlike the later text and table pairs, the foreigners text and table are enabled from
        // the start. For that reason IsEmpty checks them without any gating decision.
        TextQuestionTextTopWithXamlRemark anzahlAuslaenderText = new TextQuestionTextTopWithXamlRemark()
        {
          ID = "AM_AnzahlAuslaenderText",
          IsEnabled = true,
          MaxLength = 50000D,
          Rows = 8,
          Query = Resources.ArbeitsmarktAnzahlAuslaenderText,
          Remark = Resources.ArbeitsmarktAnzahlAuslaenderRemark,
          ReadyToRaiseModelPropertyChangedEvent = true,
          IsMandatory = true
        };

        this.Children.Add(anzahlAuslaenderText);

        FlexibleThreeColumnTable auswirkungAuslaenderTabelle = new FlexibleThreeColumnTable()
        {
          ID = "AM_AuswirkungAuslaenderTabelle",
          Header = Resources.ArbeitsmarktAnzahlAuslaenderTabelle,
          Remark = string.Empty,
          IsEnabled = true
        };

        this.Children.Add(auswirkungAuslaenderTabelle);
        #endregion

        #region Beschaeftigung Frau/Mann

        YesNoUnknownQuestionMaximumWidth beschaeftigungFrauMannEntscheidung = new YesNoUnknownQuestionMaximumWidth()
        {
          ID = "AM_BeschaeftigungFrauMannEntscheidung",
          IsEnabled = true,
          Query = Resources.ArbeitsmarktBeschaeftigungFrauMannEntscheidung,
          HelpText = Resources.ArbeitsmarktBeschaeftigungFrauMannEntscheidungInfo,
          ReadyToRaiseModelPropertyChangedEvent = true,
          IsMandatory = true
        };

        // Subscribed before the dependent children exist. The handler looks them up by ID when it
        // runs and null-checks them, so an early event would simply find nothing to toggle.
        beschaeftigungFrauMannEntscheidung.PropertyChanged += this.BeschaeftigungFrauMann_PropertyChanged;
        this.Children.Add(beschaeftigungFrauMannEntscheidung);

        // Starts disabled. Only BeschaeftigungFrauMann_PropertyChanged enables it, once the
        // decision above is answered yes.
        TextQuestionTextTopWithXamlRemark beschaeftigungFrauMannAnzahlText = new TextQuestionTextTopWithXamlRemark()
        {
          ID = "AM_BeschaeftigungFrauMannAnzahlText",
          IsEnabled = false,
          MaxLength = 50000D,
          Rows = 8,
          Query = Resources.ArbeitsmarktBeschaeftigungFrauMannAnzahlText,
          Remark = Resources.ArbeitsmarktBeschaeftigungFrauMannAnzahlRemark,
          ReadyToRaiseModelPropertyChangedEvent = true,
          IsMandatory = true
        };

        this.Children.Add(beschaeftigungFrauMannAnzahlText);

        FlexibleThreeColumnTable beschaeftigungFrauMannAnzahlTabelle = new FlexibleThreeColumnTable()
        {
          ID = "AM_BeschaeftigungFrauMannAnzahlTabelle",
          Header = Resources.ArbeitsmarktBeschaeftigungFrauMannAnzahlTabelle,
          Remark = string.Empty,
          IsEnabled = false
        };

        this.Children.Add(beschaeftigungFrauMannAnzahlTabelle);
        #endregion

        #region Arbeitslose

        YesNoUnknownQuestionWithXamlRemark arbeitsloseEntscheidung = new YesNoUnknownQuestionWithXamlRemark()
        {
          ID = "AM_ArbeitsloseEntscheidung",
          IsEnabled = true,
          Query = Resources.ArbeitsmarktArbeitsloseEntscheidung,
          Remark = Resources.ArbeitsmarktArbeitsloseEntscheidungRemark,
          HelpText = Resources.ArbeitsmarktArbeitsloseEntscheidungInfo,
          ReadyToRaiseModelPropertyChangedEvent = true,
          IsMandatory = true
        };

        // Wired the same way as the Frau/Mann decision. Arbeitslose_PropertyChanged toggles
        // AM_ArbeitsloseText and AM_ArbeitsloseTabelle.
        arbeitsloseEntscheidung.PropertyChanged += this.Arbeitslose_PropertyChanged;
        this.Children.Add(arbeitsloseEntscheidung);

        TextQuestionTextTopWithXamlRemark arbeitsloseText = new TextQuestionTextTopWithXamlRemark()
        {
          ID = "AM_ArbeitsloseText",
          IsEnabled = false,
          MaxLength = 50000D,
          Rows = 8,
          Query = Resources.ArbeitsmarktArbeitsloseText,
          Remark = Resources.ArbeitsmarktArbeitsloseRemark,
          ReadyToRaiseModelPropertyChangedEvent = true,
          IsMandatory = true
        };

        this.Children.Add(arbeitsloseText);

        FlexibleThreeColumnTable arbeitsloseTabelle = new FlexibleThreeColumnTable()
        {
          ID = "AM_ArbeitsloseTabelle",
          Header = Resources.ArbeitsmarktArbeitsloseTabelle,
          Remark = string.Empty,
          IsEnabled = false
        };

        this.Children.Add(arbeitsloseTabelle);
        #endregion
      }

      /// <summary>
      /// Runs on any property change of the decision, not only Answer, and recomputes the enabled
      /// state each time. The text and table are enabled only when Answer has the value true. False
      /// and no value, such as an unknown answer, both disable them. For example, Answer null makes
      /// HasValue false, so both become disabled.
      /// </summary>
      public void BeschaeftigungFrauMann_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
        YesNoUnknownQuestion question = sender as YesNoUnknownQuestion;

        // Looks the child up by ID rather than holding a field. A child missing or of another type
        // yields null, and that child is left untouched.
        TextQuestionTextTop text = (this.Children.FirstOrDefault(item => item.ID == "AM_BeschaeftigungFrauMannAnzahlText")) as TextQuestionTextTop;
        if (text != null)
        {
          text.IsEnabled = question.Answer.HasValue && question.Answer.Value;
        }

        FlexibleThreeColumnTable table = (this.Children.FirstOrDefault(item => item.ID == "AM_BeschaeftigungFrauMannAnzahlTabelle")) as FlexibleThreeColumnTable;
        if (table != null)
        {
          table.IsEnabled = question.Answer.HasValue && question.Answer.Value;
        }
      }

      /// <summary>
      /// Mirrors BeschaeftigungFrauMann_PropertyChanged for the unemployment decision. A yes answer
      /// enables AM_ArbeitsloseText and AM_ArbeitsloseTabelle, and a no or unknown answer disables
      /// both.
      /// </summary>
      public void Arbeitslose_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
        YesNoUnknownQuestion question = sender as YesNoUnknownQuestion;

        TextQuestionTextTop text = (this.Children.FirstOrDefault(item => item.ID == "AM_ArbeitsloseText")) as TextQuestionTextTop;
        if (text != null)
        {
          text.IsEnabled = question.Answer.HasValue && question.Answer.Value;
        }

        FlexibleThreeColumnTable table = (this.Children.FirstOrDefault(item => item.ID == "AM_ArbeitsloseTabelle")) as FlexibleThreeColumnTable;
        if (table != null)
        {
          table.IsEnabled = question.Answer.HasValue && question.Answer.Value;
        }
      }
    }
  }
