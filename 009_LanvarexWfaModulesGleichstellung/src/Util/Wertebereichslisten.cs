/*
 * Supplies the module's value lists: a lazily cached ÖNACE list limited to entries with a
 * reference year of 2011 or later, fixed caption and forecast lists, and lookups that turn a
 * display string of code, tab and name back into the matching ÖNACE entry, its Id or all matching
 * entries.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Util
{
	public static class Wertebereichslisten
	{
		// Hilfe-Variable;
		private static IEnumerable<Oenace> _Oenaces;
		public static IEnumerable<Oenace> Oenaces
		{
			get
			{
				// The source list is fetched on first access only, but the Where filter stays
				// deferred, so it runs again each time the cached sequence is enumerated.
				if (_Oenaces == null)
					_Oenaces = Infrastructure.WertebereichslistenManager.GetOenace().Where(x => x.ReferenzJahr >= 2011);

				return _Oenaces;
			}
		}

		#region Diverse statische Listen

		/// <summary>
		/// Each get builds a new collection, so callers never share or alter a single instance.
		/// </summary>
		public static ObservableCollection<string> Prognose
		{
			get
			{
				List<string> prognose = new List<string>();
				prognose.AddRange(new[] { "steigend", "fallend" });

				return new ObservableCollection<string>(prognose);
			}
		}

		public static ObservableCollection<string> DurchschnittseinkommenCaption
		{
			get
			{
				List<string> einkommenCaption = new List<string>();
				einkommenCaption.AddRange(new[] { "Wirtschaftsbereich (ÖNACE)", "Wirtschaftszweig", "Institution", "Betroffene Gruppe", "Betroffene Maßnahme" });

				return new ObservableCollection<string>(einkommenCaption);
			}
		}
        #endregion

        public static Oenace GetOenaceJahr(string bezeichnung)
		{
			Oenace returnValue = null;
			if (bezeichnung != null)
			{
				// Exactly two parts are required: "X\tY" yields code X and name Y, while a string
				// without a tab or with a further tab gives null.
				string[] elements = bezeichnung.Split('\t');
				if (elements.Length == 2)
					returnValue = Oenaces.Where(i => i.Code == elements[0])
					                    .FirstOrDefault(i => i.Bezeichnung == elements[1]);
			}

			return returnValue;
		}

		private static string GetOenaceDisplayEntry(Oenace oenace)
		{
			return string.Format("{0}{1}{2}", oenace.Code, '\t', oenace.Bezeichnung);
		}

		/// <summary>
		/// Returns -1 for null input, a string that does not split into two parts, or no matching
		/// entry.
		/// </summary>
		public static int GetOenaceId(string bezeichnung)
		{
			int retVal = -1;
			if (bezeichnung != null)
			{
				string[] elements = bezeichnung.Split('\t');
				if (elements.Length == 2)
				{
					Oenace oenace = Oenaces.Where(i => i.Code == elements[0]).FirstOrDefault(i => i.Bezeichnung == elements[1]);
					if (oenace != null)
					{
						retVal = oenace.Id;
					}
				}
			}

			return retVal;
		}

		public static IList<Oenace> GetOenaceByBezeichnung(string bezeichnung)
		{
			if (bezeichnung != null)
			{
				string[] elements = bezeichnung.Split('\t');
				if (elements.Length == 2)
					return Oenaces.Where(i => i.Code == elements[0] && i.Bezeichnung == elements[1]).ToList();
			}

			return new List<Oenace>();
		}
	}
}
