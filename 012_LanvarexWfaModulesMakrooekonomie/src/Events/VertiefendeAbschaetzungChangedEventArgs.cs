/*
 * Carries two nullable flags to event handlers; the constructor sets both, null passes through
 * unchanged, and private setters keep them fixed afterwards.
 */
using System;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Events
{
	public class VertiefendeAbschaetzungChangedEventArgs : EventArgs
	{
		public Boolean? BereichArbeitsmarktExists { get; private set; }
		public Boolean? BereichStandortEffekteExists { get; private set; }

		public VertiefendeAbschaetzungChangedEventArgs(Boolean? bereichArbeitsmarktExists, Boolean? bereichStandortEffekteExists)
		{
			BereichArbeitsmarktExists = bereichArbeitsmarktExists;
			BereichStandortEffekteExists = bereichStandortEffekteExists;
		}
	}
}
