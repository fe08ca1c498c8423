/*
 * One row of a cost table: activity, time effort, direct costs and a description. Each setter
 * raises a change notification only when the value really changes. In XML the time is stored as a
 * number through ZeitaufwandMinutes, not as the BigTimeSpan itself.
 */
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wpf.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Questionnaire
{
	public class VerwaltungskostenAnswer : NotificationObject
	{
		private string taetigkeit;
		private BigTimeSpan zeitaufwand;
		private decimal direkteKosten;
		private string beschreibung;

		public string Taetigkeit
		{
			get { return taetigkeit; }
			set
			{
				if (taetigkeit != value)
				{
					taetigkeit = value;
					RaisePropertyChanged(() => Taetigkeit);
				}
			}
		}
		
		[XmlIgnore]
		public BigTimeSpan Zeitaufwand
		{
			get { return zeitaufwand; }
			set
			{
				if (zeitaufwand != value)
				{
					zeitaufwand = value;
					RaisePropertyChanged(() => Zeitaufwand);
				}
			}
		}

		[XmlElement("Zeitaufwand")]
		public long ZeitaufwandMinutes
		{
			get { return zeitaufwand.TotalMinutes; }
			// Writes the field directly, so setting this raises no PropertyChanged for
			// Zeitaufwand.
			set
			{
				// A value divisible by 600000000 is divided by it before use. For example,
				// 1200000000 becomes 2, while 90 stays 90.
				if (value % 600000000 == 0)		// Backwards compatibility
					zeitaufwand = new BigTimeSpan(value / 600000000);
				else
					zeitaufwand = new BigTimeSpan(value);
			}
		}

		public decimal DirekteKosten
		{
			get { return direkteKosten; }
			set
			{
				if (direkteKosten != value)
				{
					direkteKosten = value;
					RaisePropertyChanged(() => DirekteKosten);
				}
			}
		}

		public string Beschreibung
		{
			get { return beschreibung; }
			set
			{
				if (beschreibung != value)
				{
					beschreibung = value;
					RaisePropertyChanged(() => Beschreibung);
				}
			}
		}

		public bool IsEmpty
		{
			// A row is empty only if all four values are unset or zero.
			// VerwaltungskostenTable.WriteXml skips such rows.
			get { return string.IsNullOrEmpty(Taetigkeit) && ZeitaufwandMinutes == 0 && DirekteKosten == 0 && string.IsNullOrEmpty(Beschreibung); }
		}
	}
}
