/*
 * Answers whether labour-market data exist in another WFA module by asking the module service at
 * read time rather than storing an answer. The getter resolves IWfaModuleService through the
 * service locator and reads an "Arbeitsmarkt_IsEmpty" flag for module "6000". It then turns that
 * flag into a yes or no. The question's Parent must be an Arbeitsbedingungen page whose Model is
 * the module model.
 */
using System;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models;
using Microsoft.Practices.ServiceLocation;
namespace Lanvarex.Wfa.Modules.Soziales.Models.Questionnaire
{
    /// <summary>
    /// The question to determine if the data of the Makroökonomie module are available
    /// </summary>
    public class MakroArbeitsmarktExistsQuestion : Question<bool>
    {
        public override bool Answer
        {
            get
            {
                var service = ServiceLocator.Current.GetInstance<IWfaModuleService>();

                // The parent Arbeitsbedingungen page supplies the model that is passed to the
                // service as the requesting module.
                var allg = service.GetInformationFromWfaModule((Parent as Arbeitsbedingungen).Model as IWfaModuleModel, "6000", "Arbeitsmarkt_IsEmpty");

                // A missing result, or one that is not a bool, counts as no data.
                if ((allg == null) || !(allg is bool))
                {
                    return false;
                }

                // The flag is inverted, so an IsEmpty of false means the data exist and the getter
                // returns true.
                return !Boolean.Parse(allg.ToString());
            }
            set
            {
                
                // The value still goes to the base, but the getter above never reads it, so what
                // this property returns ignores what was set.
                base.Answer = value;
            }

            

        }

        public override string Value
        {
            get { return Answer.ToString(); }
        }
    }
}
