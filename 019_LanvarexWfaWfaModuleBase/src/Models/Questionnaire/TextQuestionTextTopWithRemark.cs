namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    /// <summary>
    /// Übersteuert die Methode die den Wert aus dem Resource-File liest,
    /// um die Standard Remarks (für <see cref="AddressableElement"/>) abzufangen.
    /// </summary>
    public class TextQuestionTextTopWithRemark : TextQuestionTextTop
    {
        /// <summary>
        /// An unset remark is filled from the "Remark" resource with an empty fallback, so it never
        /// stays null after the first read.
        /// </summary>
        public override string Remark
        {
            get
            {
                if (remark == null)
                    base.Remark = GetResource("Remark", "");
                
                return base.Remark;
            }
            set { base.Remark = value; }
        }

    }
}
