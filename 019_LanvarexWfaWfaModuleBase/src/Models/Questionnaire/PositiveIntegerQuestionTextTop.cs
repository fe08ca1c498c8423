/*
 * Positive-integer question built with a precision; a null remark is first loaded from the
 * resource key Remark, with an empty default, and stored through the setter.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [System.Serializable]
    public class PositiveIntegerQuestionTextTop : PositiveIntegerQuestion
    {
        public override string Remark
        {
            get
            {
                if (remark == null)
                    Remark = GetResource("Remark", "");
                return base.Remark;
            }
            set { base.Remark = value; }
        }

        public PositiveIntegerQuestionTextTop(byte precision)
            : base(precision)
        { }
    }
}
