/*
 * Wraps an ÖNACE entry for selection lists. The copy constructor takes over every value and marks
 * the entry selectable. It also builds DisplayName as code, tab and name, the form that the
 * Wertebereichslisten lookups split apart.
 */
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;

namespace Lanvarex.Wfa.Modules.Gleichstellung.ViewModels
{
	public class OenaceViewModel : Oenace
	{
		public OenaceViewModel()
		{
			// A blank entry has no DisplayName and cannot be selected.
			this.isEnabledForSelection = false;
		}

		public OenaceViewModel(Oenace oenace)
		{
			this.Id = oenace.Id;
			this.LaufendesFinanzjahr = oenace.LaufendesFinanzjahr;
			this.Bereich = oenace.Bereich;
			this.BereichJahr = oenace.BereichJahr;
			this.ReferenzJahr = oenace.ReferenzJahr;
			this.Code = oenace.Code;
			this.Bezeichnung = oenace.Bezeichnung;
			this.AnzahlFrauen = oenace.AnzahlFrauen;
			this.DurchschnittFrauen = oenace.DurchschnittFrauen;
			this.AnzahlMaenner = oenace.AnzahlMaenner;
			this.DurchschnittMaenner = oenace.DurchschnittMaenner;
			this.Sortierung = oenace.Sortierung;
			this.DisplayName = string.Format(this.Code + "\t" + this.Bezeichnung);
			this.isEnabledForSelection = true;
		}

		public string DisplayName { get; set; }
		public bool isEnabledForSelection { get; set; }
	}
}
