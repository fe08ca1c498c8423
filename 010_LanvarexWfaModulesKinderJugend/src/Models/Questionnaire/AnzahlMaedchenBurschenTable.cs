/*
 * Implements a table question whose answer is an observable list of rows. Each row raises a change
 * notification per property, and only when that property's value actually changes. The table
 * starts with one blank row, and it implements IExtendableCollection so rows can be added and
 * removed. HasDefaultValue treats the table as untouched when it is empty, or when every row has
 * an empty description and all five numbers are zero.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.KinderJugend.Models.Questionnaire
{
	public class AnzahlMaedchenBurschenTable : CollectionQuestion<AnzahlMaedchenBurschenAnswer>, IExtendableCollection
	{
		public override bool HasDefaultValue
		{
			get
			{
				// A single row with only Maedchen_Anzahl = 3 makes this false; a blank row alone
				// keeps it true.
				return this.Answer.Count == 0 || this.Answer.All(row => 
					string.IsNullOrEmpty(row.Beschreibung) &&
					row.Kinder_Anzahl == 0 && row.Maedchen_Anzahl == 0 && row.Maedchen_Prozent == 0 && row.Burschen_Anzahl == 0 && row.Burschen_Prozent == 0
				);
			}
		}

		public AnzahlMaedchenBurschenTable()
		{
			Answer = new ObservableCollection<AnzahlMaedchenBurschenAnswer>();
			// Seeds one blank row, so a freshly created table still counts as default.
			AddElement();
		}

		public object AddElement()
		{
			var result = new AnzahlMaedchenBurschenAnswer();
			Answer.Add(result);
			return result;
		}

		/// <summary>
		/// Returns the index the row had before removal. It returns -1 when the argument is not an
		/// AnzahlMaedchenBurschenAnswer, or when it is not in the list, because IndexOf yields -1
		/// and Remove then does nothing.
		/// </summary>
		public int DeleteElement(object row)
		{
			int deletedIndex = -1;
			var castRow = row as AnzahlMaedchenBurschenAnswer;
			if (castRow != null)
			{
				deletedIndex = Answer.IndexOf(castRow);
				Answer.Remove(castRow);
			}
			return deletedIndex;
		}
	}
	/// <summary>
	/// Percent values are stored as given; nothing in this class derives them from, or checks them
	/// against, the counts.
	/// </summary>
	public class AnzahlMaedchenBurschenAnswer : NotificationObject
	{
		private string beschreibung;
		public string Beschreibung
		{
			get{ return beschreibung; }
			set
			{
				if (beschreibung != value)
				{
					beschreibung = value;
					this.RaisePropertyChanged(() => Beschreibung);
				}
			}
		}

		private int kinderAnzahl;
		public int Kinder_Anzahl 
		{
			get { return kinderAnzahl; }
			set 
			{
				if (kinderAnzahl != value)
				{
					kinderAnzahl = value;
					this.RaisePropertyChanged(() => Kinder_Anzahl);
				}
			}
		}

		private int maedchenAnzahl;
		public int Maedchen_Anzahl
		{
			get { return maedchenAnzahl; }
			set
			{
				if (maedchenAnzahl != value)
				{
					maedchenAnzahl = value;
					this.RaisePropertyChanged(() => Maedchen_Anzahl);
				}
			}
		}

		private int maedchenProzent;
		public int Maedchen_Prozent
		{
			get { return maedchenProzent; }
			set
			{
				if (maedchenProzent != value)
				{
					maedchenProzent = value;
					this.RaisePropertyChanged(() => Maedchen_Prozent);
				}
			}
		}

		private int burschenAnzahl;
		public int Burschen_Anzahl
		{
			get { return burschenAnzahl; }
			set
			{
				if (burschenAnzahl != value)
				{
					burschenAnzahl = value;
					this.RaisePropertyChanged(() => Burschen_Anzahl);
				}
			}
		}

		private int burschenProzent;
		public int Burschen_Prozent
		{
			get { return burschenProzent; }
			set
			{
				if (burschenProzent != value)
				{
					burschenProzent = value;
					this.RaisePropertyChanged(() => Burschen_Prozent);
				}
			}
		}
	}
}
