/*
 * Holds one row of the Beteiligung table: a name, the current and expected counts of women and
 * men, the share of women derived from each pair of counts, and a source. Setting either count of
 * a period recalculates that period's share and raises change notifications for both the count and
 * the share, so a bound view refreshes both. The share can also be set directly, but the next
 * count change overwrites it. IsEmpty lets BeteiligungTable find rows that hold no data.
 */
using System;
using System.Linq.Expressions;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
	public class BeteiligungAnswer : NotificationObject
	{
		#region Fields

		private string institutionGremiumPosition = null;
		/// <summary>
		/// These backing values are public fields. Writing them directly skips the share
		/// recalculation and the notifications that the properties perform.
		/// </summary>
		public long anzahlFrauenDerzeit = 0;
		public long anzahlMaennerDerzeit = 0;
		public long anteilFrauenDerzeit = 0;
		public long anzahlFrauenErwartet = 0;
		public long anzahlMaennerErwartet = 0;
		public long anteilFrauenErwartet = 0;
		public string quelle = null;
		#endregion

		#region Properties

		public string InstitutionGremiumPosition
		{
			get { return institutionGremiumPosition; }
			set
			{
				if (institutionGremiumPosition != value)
				{
					institutionGremiumPosition = value;
					RaisePropertyChanged<string>(() => InstitutionGremiumPosition);
				}
			}
		}

		public long AnzahlFrauenDerzeit
		{
			get { return anzahlFrauenDerzeit; }
			set
			{
				if (anzahlFrauenDerzeit != value)
				{
					anzahlFrauenDerzeit = value;
					// Share = women / (women + men) * 100, rounded by Math.Round's default to-even
					// rule. A zero total gives 0 instead of dividing by zero. Examples: 3 women
					// and 4 men give 42.86, which rounds to 43; 1 woman and 7 men give 12.5, which
					// rounds to 12.
					AnteilFrauenDerzeit = AnzahlMaennerDerzeit + anzahlFrauenDerzeit == 0 ? 0 : (long)Math.Round((Convert.ToDouble(anzahlFrauenDerzeit) / Convert.ToDouble(anzahlFrauenDerzeit + AnzahlMaennerDerzeit)) * 100, 0);
					RaisePropertyChanged<long>(() => AnzahlFrauenDerzeit);
					RaisePropertyChanged<long>(() => AnteilFrauenDerzeit);
				}
			}
		}

		public long AnzahlMaennerDerzeit
		{
			get { return anzahlMaennerDerzeit; }
			set
			{
				if (anzahlMaennerDerzeit != value)
				{
					anzahlMaennerDerzeit = value;
					// Same calculation as for the women count. Here the new men count comes from
					// the field just stored and the women count comes from its property.
					AnteilFrauenDerzeit = anzahlMaennerDerzeit + AnzahlFrauenDerzeit == 0 ? 0 : (long)Math.Round((Convert.ToDouble(AnzahlFrauenDerzeit) / Convert.ToDouble(AnzahlFrauenDerzeit + anzahlMaennerDerzeit)) * 100, 0);
					RaisePropertyChanged<long>(() => AnzahlMaennerDerzeit);
					RaisePropertyChanged<long>(() => AnteilFrauenDerzeit);
				}
			}
		}

		public long AnteilFrauenDerzeit
		{
			get { return anteilFrauenDerzeit; }
			set
			{
				if (anteilFrauenDerzeit != value)
				{
					anteilFrauenDerzeit = value;
					RaisePropertyChanged<long>(() => AnteilFrauenDerzeit);
				}
			}
		}

		public long AnzahlFrauenErwartet
		{
			get { return anzahlFrauenErwartet; }
			set
			{
				if (anzahlFrauenErwartet != value)
				{
					anzahlFrauenErwartet = value;
					// Same rounding and zero-total rule for the expected figures. Setting the
					// share through its property raises its own notification before the two
					// notifications below.
					AnteilFrauenErwartet = AnzahlMaennerErwartet + anzahlFrauenErwartet == 0 ? 0 : (long)Math.Round((Convert.ToDouble(anzahlFrauenErwartet) / Convert.ToDouble(anzahlFrauenErwartet + AnzahlMaennerErwartet)) * 100, 0);
					RaisePropertyChanged<long>(() => AnzahlFrauenErwartet);
					RaisePropertyChanged<long>(() => AnteilFrauenErwartet);
				}
			}
		}

		public long AnzahlMaennerErwartet
		{
			get { return anzahlMaennerErwartet; }
			set
			{
				if (anzahlMaennerErwartet != value)
				{
					anzahlMaennerErwartet = value;
					AnteilFrauenErwartet = anzahlMaennerErwartet + AnzahlFrauenErwartet == 0 ? 0 : (long)Math.Round((Convert.ToDouble(AnzahlFrauenErwartet) / Convert.ToDouble(AnzahlFrauenErwartet + anzahlMaennerErwartet)) * 100, 0);
					RaisePropertyChanged<long>(() => AnzahlMaennerErwartet);
					RaisePropertyChanged<long>(() => AnteilFrauenErwartet);
				}
			}
		}

		public long AnteilFrauenErwartet
		{
			get { return anteilFrauenErwartet; }
			set
			{
				if (anteilFrauenErwartet != value)
				{
					anteilFrauenErwartet = value;
					RaisePropertyChanged<long>(() => AnteilFrauenErwartet);
				}
			}
		}

		public string Quelle
		{
			get { return quelle; }
			set
			{
				if (quelle != value)
				{
					quelle = value;
					RaisePropertyChanged<string>(() => Quelle);
				}
			}
		}
		#endregion
		#region Construction

		public BeteiligungAnswer()
		{
		}

		#endregion
		#region Methods

		public bool IsEmpty
		{
			// Quelle and both share fields are ignored, so a row that holds only a source still
			// counts as empty.
			get { return String.IsNullOrEmpty(InstitutionGremiumPosition) && AnzahlFrauenDerzeit == 0 && AnzahlMaennerDerzeit == 0 && AnzahlFrauenErwartet == 0 && AnzahlMaennerErwartet == 0; }
		}
		#endregion
	}
}
