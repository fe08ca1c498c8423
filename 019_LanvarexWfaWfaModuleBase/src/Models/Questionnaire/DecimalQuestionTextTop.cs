/*
 * Decimal question whose remark, when still unset, is loaded from the resource key Remark with an
 * empty default and stored through the setter before the base getter returns it.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    public class DecimalQuestionTextTop : DecimalQuestion
    {
        public override string Remark
        {
            get
            {
                if (remark == null)
                    Remark = GetResource("Remark", "");
                return base.Remark;
            }
            set
            {
                base.Remark = value;
            }
        }

        public DecimalQuestionTextTop(byte precision, byte scale)
            : base(precision, scale)
        { }
    }
}
