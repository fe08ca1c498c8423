/*
 * Provides a DecimalQuestion whose second constructor argument is fixed at 2, while the caller
 * supplies the precision.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class TwoDecimalPlacesQuestion : DecimalQuestion
    {
        public TwoDecimalPlacesQuestion(byte precision)
            : base(precision, 2)
        {

        }
    }
}
