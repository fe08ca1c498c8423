/*
 * Table question whose answer is an observable list of cost rows. It exposes the sums of time and
 * direct costs per case, and totals that multiply those sums by a case-count question passed to
 * the constructor. The sums are recomputed on every read. To keep bindings current, the table
 * listens to the collection's changes and to each row's PropertyChanged, and moves those row
 * subscriptions when rows are added or removed or the whole collection is replaced. A change in
 * case count refreshes only the multiplied totals. Serialization writes only non-empty rows.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;
using System.Xml;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using Lanvarex.Wpf.Controls;
using Lanvarex.Wfa.Infrastructure;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Questionnaire
{
	public class VerwaltungskostenTable : CollectionQuestion<VerwaltungskostenAnswer>, IExtendableCollection
	{
		/// <summary>
		/// Must not be null: the constructor subscribes to it, and the totals read its Answer.
		/// </summary>
		private DecimalQuestion fallzahl;

		private BigTimeSpan summeZeit
		{
			// Sums whole minutes; rows of 90 and 30 give a BigTimeSpan of 120.
			get { return new BigTimeSpan(Answer.Sum(a => a.Zeitaufwand.TotalMinutes)); }
		}

		public string SummeZeit
		{
			get { return summeZeit.ToString(); }
		}

		public decimal SummeKosten
		{
			get { return Answer.Sum(a => a.DirekteKosten); }
		}

		public BigTimeSpan GesamtSummeZeit
		{
			// The cast to long truncates; 7 minutes times a case count of 1.5 gives 10, not 10.5.
			get { return new BigTimeSpan((long)(summeZeit.TotalMinutes * fallzahl.Answer)); }
		}

		public string GesamtSummeZeitString
		{
			get { return GesamtSummeZeit.ToString(); }
		}

		public decimal GesamtSummeKosten
		{
			get { return SummeKosten * fallzahl.Answer; }
		}

		public override ObservableCollection<VerwaltungskostenAnswer> Answer
		{
			get
			{
				// Creates an empty list on demand so the getter never returns null.
				if (base.Answer == null)
					base.Answer = new ObservableCollection<VerwaltungskostenAnswer>();
				return base.Answer;
			}
			set
			{
				if (value != base.Answer)
				{
					// Unhooks the old collection and its rows first, so replaced rows no longer
					// trigger this table's notifications.
					if (base.Answer != null)
					{
						base.Answer.CollectionChanged -= Answer_CollectionChanged;
						foreach (var row in base.Answer)
							row.PropertyChanged -= VerwaltungskostenAnswer_Changed;
					}
					base.Answer = value;
					base.Answer.CollectionChanged += Answer_CollectionChanged;
					foreach (var row in base.Answer)
						row.PropertyChanged += VerwaltungskostenAnswer_Changed;

					// The whole row set changed, so every derived sum is announced.
					RaisePropertyChanged(() => SummeZeit);
					RaisePropertyChanged(() => SummeKosten);
					RaisePropertyChanged(() => GesamtSummeZeit);
					RaisePropertyChanged(() => GesamtSummeZeitString);
					RaisePropertyChanged(() => GesamtSummeKosten);
				}
			}
		}

		public override bool HasDefaultValue
		{
			// Any row, even an empty one, makes the answer count as non-default.
			get { return Answer.Count == 0; }
		}

		public IEnumerable<string> PossibleTaetigkeiten { get; private set; }

		public VerwaltungskostenTable(DecimalQuestion _fallzahl)
		{
			Answer = new ObservableCollection<VerwaltungskostenAnswer>();
			// The offered activity names are read once, at construction.
			PossibleTaetigkeiten = WertebereichslistenManager.GetVerwaltungstaetigkeitBuerger().Select(t => t.Bezeichnung).ToArray();

			fallzahl = _fallzahl;

			// The case count affects only the multiplied totals, so the per-case sums are not
			// announced again.
			fallzahl.AnswerChanged += (s, e) =>
			{
				RaisePropertyChanged(() => GesamtSummeZeit);
				RaisePropertyChanged(() => GesamtSummeZeitString);
				RaisePropertyChanged(() => GesamtSummeKosten);
			};
		}

		#region IExtendableCollection Members

		public object AddElement()
		{
			var answer = new VerwaltungskostenAnswer();
			Answer.Add(answer);
			return answer;
		}

		public int DeleteElement(object row)
		{
			// Returns -1 for an argument that is not a row. It also returns -1 for a row that is
			// not in the list, since IndexOf gives -1 and Remove then does nothing.
			int index = -1;
			var answer = row as VerwaltungskostenAnswer;
			if (answer != null)
			{
				index = Answer.IndexOf(answer);
				Answer.Remove(answer);
			}
			return index;
		}

		#endregion

		void Answer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// New rows get the handler and removed rows lose it, so edits to rows in the list
			// refresh the sums and removed rows stop doing so.
			if (e.NewItems != null)
				foreach (var row in e.NewItems.OfType<VerwaltungskostenAnswer>())
					row.PropertyChanged += VerwaltungskostenAnswer_Changed;
			if (e.OldItems != null)
				foreach (var row in e.OldItems.OfType<VerwaltungskostenAnswer>())
					row.PropertyChanged -= VerwaltungskostenAnswer_Changed;
			RaisePropertyChanged(() => SummeZeit);
			RaisePropertyChanged(() => SummeKosten);
			RaisePropertyChanged(() => GesamtSummeZeit);
			RaisePropertyChanged(() => GesamtSummeZeitString);
			RaisePropertyChanged(() => GesamtSummeKosten);
		}

		private void VerwaltungskostenAnswer_Changed(object sender, PropertyChangedEventArgs e)
		{
			// These string names must match VerwaltungskostenAnswer's property names. Edits to
			// Taetigkeit or Beschreibung change no sum.
			if (e.PropertyName == "Zeitaufwand")
			{
				RaisePropertyChanged(() => SummeZeit);
				RaisePropertyChanged(() => GesamtSummeZeit);
				RaisePropertyChanged(() => GesamtSummeZeitString);
			}

			if (e.PropertyName == "DirekteKosten")
			{
				RaisePropertyChanged(() => SummeKosten);
				RaisePropertyChanged(() => GesamtSummeKosten);
			}
		}

		public override void WriteXml(XmlWriter writer)
		{
			// Rows are wrapped in an element named after the question ID. Empty rows are not
			// written, so they are gone after a reload.
			writer.WriteStartElement(ID);
			foreach (var answer in Answer)
				if (!answer.IsEmpty)
					XmlSerializeHelper.SerializeObject(writer, answer);
			writer.WriteEndElement();
		}
	}
}
