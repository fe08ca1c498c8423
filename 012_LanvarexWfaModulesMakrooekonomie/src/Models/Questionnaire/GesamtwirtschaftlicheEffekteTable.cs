/*
 * Presents GesamtwirtschaftlicheEffekteAnswer as a question's answer, built from the given model,
 * with a freely settable TableTitle.
 */
using System;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire
{
	public class GesamtwirtschaftlicheEffekteTable : Question<GesamtwirtschaftlicheEffekteAnswer>
	{
		public String TableTitle
		{
			get;
			set;
		}

		public GesamtwirtschaftlicheEffekteTable(MakrooekonomieModel model)
		{
			answer = new GesamtwirtschaftlicheEffekteAnswer(model);
			answer.Jahr0 = model.AllgemeineDaten.LaufendesFinanzjahr;
		}
	}
}
