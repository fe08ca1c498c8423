/*
 * One detail row of the Gesundheit-Bereich table: a Bereich picked from a list of options in a
 * resource, a count of affected persons and a source. Each property raises a change notification
 * only when its value actually changes. IsEmpty and IsFilled let GesundheitBereichTable check
 * rows: a row passes when it is either fully blank or has both a Bereich and a nonzero count.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.ViewModel;
using System.Linq.Expressions;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.Modules.Gleichstellung.Views.Questionnaire;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
	public class GesundheitBereichDetailAnswer : NotificationObject
	{
		#region Fields

		private ObservableCollection<string> auswahlWerteBereich = null;
		private string bereich = null;
		private long anzahlBetroffene = 0;
		private string quelle = null;

		#endregion
		#region Properties

		public ObservableCollection<string> AuswahlWerteBereich
		{
			get
			{
				// The list is built lazily from the resource string, split at '~'. For example,
				// "A~B" gives two options and "A~~B" gives three, one of them empty. The list is
				// rebuilt on every read while it is empty, which includes the case of an empty
				// resource.
				if (auswahlWerteBereich == null || auswahlWerteBereich.Count == 0)
				{
					ObservableCollection<string> Collection = new ObservableCollection<string>();
					string init = Resources.GesundheitBereichBereichEntryOptionen;
					if (!String.IsNullOrEmpty(init))
					{
						string[] tmp = init.Split('~');
						foreach (string s in tmp)
						{
							Collection.Add(s);
						}
					}
					auswahlWerteBereich = Collection;
				}
				return auswahlWerteBereich;
			}
		}

		public string Bereich
		{
			get { return bereich; }
			set
			{
				if (bereich != value)
				{
					bereich = value;
					RaisePropertyChanged<string>(() => Bereich);
				}
			}
		}

		public long AnzahlBetroffene
		{
			get { return anzahlBetroffene; }
			set
			{
				if (anzahlBetroffene != value)
				{
					anzahlBetroffene = value;
					RaisePropertyChanged<long>(() => AnzahlBetroffene);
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

		public GesundheitBereichDetailAnswer()
		{
		}

		#endregion
		#region Methods

		public bool IsEmpty
		{
			get 
			{ 
				return 	String.IsNullOrEmpty(Bereich) &&
						AnzahlBetroffene == 0 &&
						String.IsNullOrEmpty(Quelle); 			}
		}

		/// <summary>
		/// Quelle is not required here. A row with only a source is therefore neither empty nor
		/// filled, and the table's consistency check rejects it.
		/// </summary>
		public bool IsFilled
		{
			get 
			{ 
				return 	!String.IsNullOrEmpty(Bereich) &&
						AnzahlBetroffene != 0;
			}
		}

		#endregion
	}
}
