/*
 * Builds a fixed questionnaire section of six questions in its constructor and checks them on
 * request. CheckChildrenConsistency walks the enabled questions, skips optional year questions
 * that are not available, forces mandatory questions that still hold their default value into an
 * error state, and joins one error line per inconsistent question. The whole check is bypassed
 * when the project type held by the shared BasisModel is accepted by
 * ProfilDesVorhabens.IsExclusiveVorhaben. Two read-only properties return the answers of two of
 * the questions.
 */
namespace Lanvarex.Wfa.Modules.Basis.Models
{
    using Lanvarex.Wfa.DataStructures;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.Basis.Properties;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
    using Microsoft.Practices.Prism.MefExtensions.Modularity;
    using Microsoft.Practices.ServiceLocation;
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reflection;
    using System.Windows;

    public class WfaProblemanalyse : ParentElement
    {
        public override string CheckChildrenConsistency()
        {
            string error = "";

            // For an exclusive project type no question is checked and no error flag is set; the
            // empty-string test keeps IsExclusiveVorhaben from being called without a type.
            if (!string.IsNullOrEmpty(BasisModel.ProfilDesVorhabens.Vorhabensart) && ProfilDesVorhabens.IsExclusiveVorhaben(BasisModel.ProfilDesVorhabens.Vorhabensart)) { return string.Empty; }

            foreach (IQuestion q in Questions.Where(q => q.IsEnabled))
            {
                if (q is OptionalYearQuestion)
                {
                    // An unavailable optional year question is skipped before any check, so even
                    // an error it already carries is not reported.
                    if (!(q as OptionalYearQuestion).IsAvailable) { continue; }
                }

                if (q.IsMandatory)
                {
                    // A mandatory question left at its default counts as unanswered; this
                    // overwrites any earlier ErrorText with the mandatory-field message. Otherwise
                    // IsConsistent is left as the question set it.
                    if (q.HasDefaultValue)
                    {
                        q.IsConsistent = false;
                        q.ErrorText = Resources.MandatoryField;
                    }
                }

                if (!q.IsConsistent)
                {
                    // Each error line reads breadcrumb, name, " > ", error text, newline; when
                    // UserFriendlyName is null the ID is used instead, e.g.
                    // "Interne_Evaluierung_Jahr > " followed by the year message.
                    q.DisplayConsistencyError = true;
                    error += q.GetBreadCrumb()
                           + (q.UserFriendlyName ?? q.ID) + " > "
                           + q.ErrorText
                           + Environment.NewLine;
                }
            }
            // An empty string means every checked question is consistent.
            return error;
        }

        public override string Name
        {
            get { return Resources.WfaProblemanalyse; }
        }

        /// <summary>
        /// Assigned by the constructor and read in CheckChildrenConsistency, which dereferences it
        /// without a null check.
        /// </summary>
        public BasisModel BasisModel { get; set; }

        public string NullszenarioAlternativen
        {
            // Both answer properties look up questions that the constructor adds directly to
            // Children, one by its literal ID and one through a lambda naming the property.
            get { return GetQuestionNonRecursive("Nullszenario_Alternativen").Value; }
        }

        public string Problemdefinition 
        { 
            get { return GetQuestionNonRecursive(() => Problemdefinition).Value; } 
        }

        public WfaProblemanalyse(BasisModel basisModel)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

            ID = "WfaProblemanalyse";
            UserFriendlyName = "Problemanalyse / Interne Evaluierung";

            BasisModel = basisModel;

            Children.Add(new TextQuestionTextTopWithXamlRemark
            {
                Category = ModelCategory.Challenging,
                ID = "Problemdefinition",
                IsMandatory = true,
                MaxLength = 50000,
                Query = Resources.Problemdefinition_Query,
                Remark = Resources.Problemdefinition_Remark,
                HelpText = Hilfe.Problemdefinition_HelpText,
                Rows = 8,
            });

            Children.Add(new TextQuestionTextTopWithXamlRemark
            {
                Category = ModelCategory.Challenging,
                ID = "Nullszenario_Alternativen",
                IsMandatory = true,
                MaxLength = 50000,
                Query = Resources.Nullszenario_Alternativen_Query,
                Remark = Resources.Nullszenario_Alternativen_Remark,
                HelpText = Hilfe.Nullszenario_Alternativen_HelpText,
                Rows = 8,
            });

            Children.Add(new TextQuestionTextTop
            {
                Category = ModelCategory.Challenging,
                ID = "EU_Assessment",
                MaxLength = 50000,
                Query = Resources.EU_Assessment_Query,
                HelpText = Hilfe.EU_Assessment_HelpText,
                Rows = 8,
            });

            // The validation expression accepts whole years from 1 to 9999, so 0 and 10000 are
            // rejected while 9999 passes.
            Children.Add(new OptionalYearQuestion
            {
                Category = ModelCategory.Challenging,
                ID = "Interne_Evaluierung_Jahr",
                IsMandatory = true,
                Query = Resources.InterneEvaluierung_Jahr,
                HelpText = Resources.InterneEvaluierung_Jahr_HelpText,

                SqlValidationStatement = "x > 0 AND x < 10000",
                ValidInputDescription = "Das Jahr muss größer als Null sein und 4 Stellen haben.",
                ErrorText = "Das Jahr muss größer als Null sein und 4 Stellen haben.",
            });

            Children.Add(new TextQuestionTextTopWithXamlRemark
            {
                Category = ModelCategory.Challenging,
                ID = "Interne_Evaluierung_Planung",
                IsMandatory = true,
                MaxLength = 50000,
                Query = Resources.Interne_Evaluierung_Planung_Query,
                Remark = Resources.Interne_Evaluierung_Planung_Remark,
                HelpText = Resources.Interne_Evaluierung_Planung_HelpText,
                Rows = 8,
            });

            Children.Add(new TextQuestionTextTop
            {
                Category = ModelCategory.Challenging,
                ID = "Interne_Evaluierung",
                MaxLength = 50000,
                Query = Resources.Interne_Evaluierung_Query,
                Rows = 8,
            });

            // Keeps the section limited to the six questions added above.
            UserMayAddChildIParentElements = false;
        }
    }
}
