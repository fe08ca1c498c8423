/*
 * Quick estimate of a burden: yearly case count, time per case and direct cost per case. It
 * derives totals for all cases and a flag telling whether the result is significant. Time is held
 * as a TimeSpan but stored in XML as separate hour and minute elements. Those two setters rebuild
 * the TimeSpan without raising notifications.
 */
using System;
using Microsoft.Practices.Prism.ViewModel;
using System.Xml.Serialization;
using Lanvarex.Wpf.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models
{
	public class QuickScanCalculation : NotificationObject
	{
		private long fallzahl;
		private TimeSpan zeitAufwand;
		private decimal direkteKosten;

		public QuickScanCalculation()
		{
			//Init
			Fallzahl = 0L;
			ZeitAufwand = new TimeSpan(0);
			DirekteKosten = 0.0M;
		}

		[XmlElement("Abschaetzung_Fallzahl_pro_Jahr")]
		public long Fallzahl
		{
			get { return fallzahl; }
			set
			{
				if (fallzahl != value)
				{
					fallzahl = value;
					RaisePropertyChanged(() => Fallzahl);
					RaisePropertyChanged(() => GesamtZeitAufwand);
					RaisePropertyChanged(() => GesamtDirekteKosten);
				}
			}
		}

		[XmlIgnore]
		public TimeSpan ZeitAufwand
		{
			get { return zeitAufwand; }
			set
			{
				if (zeitAufwand != value)
				{
					zeitAufwand = value;
					RaisePropertyChanged(() => ZeitAufwand);
					RaisePropertyChanged(() => GesamtZeitAufwand);
				}
			}
		}

		[XmlElement("Abschaetzung_Stunden")]
		public int ZeitaufwandStunden
		{
			// Days are folded into hours; 1 day 3 hours reads as 27.
			get { return zeitAufwand.Days * 24 + zeitAufwand.Hours; }
			// Splits the hours back into days and hours, so 27 becomes 1 day 3 hours. Minutes and
			// seconds are kept.
			set { zeitAufwand = new TimeSpan(value / 24, value % 24, zeitAufwand.Minutes, zeitAufwand.Seconds); }
		}

		[XmlElement("Abschaetzung_Minuten")]
		public int ZeitaufwandMinuten
		{
			get { return zeitAufwand.Minutes; }
			set { zeitAufwand = new TimeSpan(zeitAufwand.Days, zeitAufwand.Hours, value, zeitAufwand.Seconds); }
		}

		[XmlElement("Abschaetzung_direkte_Kosten")]
		public decimal DirekteKosten
		{
			get { return direkteKosten; }
			set
			{
				if (direkteKosten != value)
				{
					direkteKosten = value;
					RaisePropertyChanged(() => DirekteKosten);
					RaisePropertyChanged(() => GesamtDirekteKosten);
				}
			}
		}

		public long GesamtZeitAufwand
		{
			// Total hours times the case count, truncated; 1.5 hours times 3 cases gives 4.
			get { return (long)(zeitAufwand.TotalHours * Fallzahl); }
		}

		public decimal GesamtDirekteKosten
		{
			// Rounded to whole units with Math.Round's default to-even rule, so 2.5 becomes 2.
			get { return Math.Round(direkteKosten * Fallzahl, 0); }
		}

		public bool IsResultWesentlich
		{
			// Both limits are exclusive: costs of exactly 10000 or exactly 1000 hours are not
			// significant.
			get { return (GesamtDirekteKosten > 10000 || GesamtZeitAufwand > 1000); }
		}
	}
}
