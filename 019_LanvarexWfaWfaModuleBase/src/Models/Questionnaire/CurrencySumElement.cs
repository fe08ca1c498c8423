/*
 * Sum element type that adds no behavior to SumElement's decimal total.
 */
using System;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class CurrencySumElement : SumElement
    {
        public CurrencySumElement()
            : base()
        {

        }
    }
}
