/*
 * Extends the base Vorblatt so that free text for other environmental impacts also counts when
 * deciding whether Vorblatt_Txt is enabled. During event-handler setup it looks for a
 * SonstigeUmweltauswirkungen sub-page in the model's data and subscribes to that text question, so
 * the overridden handler runs both for it and for the base questions.
 */
using System.ComponentModel;
using System.Linq;

namespace Lanvarex.Wfa.Modules.Umwelt.Models.Pages
{
    using WfaModuleBase.Models;

    using WfaModuleBase.Models.Questionnaire;

    public class Vorblatt : WfaModuleBase.Models.Pages.Vorblatt
    {
        protected TextQuestionTextTop SonstigeUmweltAuswirkungen_Txt;

        public Vorblatt(WfaModuleModel model)
            : base(model)
        { }

        protected override void InitializeEventHandler(WfaModuleModel model)
        {
            base.InitializeEventHandler(model);

            var page = model.Data as Page;
            // If the data is not a Page or has no such sub-page, nothing is subscribed and the
            // field stays null.
            var sonstigeUmweltauswirkungen = page?.SubPages.OfType<SonstigeUmweltauswirkungen>().FirstOrDefault();
            if(sonstigeUmweltauswirkungen != null)
            {
                SonstigeUmweltAuswirkungen_Txt = sonstigeUmweltauswirkungen.SonstigeAuswirkungen_Txt; 
                SonstigeUmweltAuswirkungen_Txt.AnswerChanged += Wesentlichkeitsfragen_AnswerChanged;
            }
        }

        public override void Wesentlichkeitsfragen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            var b = false;
            if (SonstigeUmweltAuswirkungen_Txt != null) b = !string.IsNullOrEmpty(SonstigeUmweltAuswirkungen_Txt.Answer);

            // For example, empty text plus one enabled question answered with index 2 makes b
            // true, which enables Vorblatt_Txt and hides Deaktiviert.
            b = b || wesentlichkeitsFragen.Any(q => q.Parent.IsEnabled && q.AnswerIndex == 2);

            Vorblatt_Txt.IsEnabled = b;

            Deaktiviert.IsVisible = !b;
        }
    }
}
