/*
 * A question that presents a GesundheitBereichAnswer as header texts plus an extendable list of
 * detail rows. Header getters store a resource default into the answer whenever a value is null,
 * so reading a header changes the model. Setters store the value, but raise a notification only
 * while the base reports it is ready. Details always returns at least one row. HasDefaultValue
 * decides whether the question is untouched, and IsConsistent checks that every row is blank or
 * complete and, for a mandatory question, that one row is complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using System.Windows;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
	public class GesundheitBereichTable : Question<GesundheitBereichAnswer>, IExtendableCollection
	{
		#region Field

		private ObservableCollection<string> auswahlWerteBereich = null;
		#endregion
		#region Properties

		public ObservableCollection<string> AuswahlWerteBereich
		{
			get
			{
				// Same lazy '~' split as in the detail row, but taken from the header options
				// resource.
				if (auswahlWerteBereich == null || auswahlWerteBereich.Count == 0)
				{
					ObservableCollection<string> Collection = new ObservableCollection<string>();
					string init = Resources.GesundheitBereichBereichHeaderOptionen;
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

		private string BereichDefault
		{
			get
			{
				return Resources.GesundheitBereichBereichOptionDefault;
			}
		}
		
		private string BetroffeneDefault
		{
			get
			{
				return Resources.GesundheitBereichBetroffeneDefault;
			}
		}
		
		private string QuelleDefault
		{
			get
			{
				return Resources.GesundheitBereichQuelleDefault;
			}
		}
		private string TitelDefault
		{
			get
			{
				return Resources.GesundheitBereichTabelleName;
			}
		}

		public string Titel
		{
			get 
			{
				// A null value is replaced by the default and stored, so later reads and
				// HasDefaultValue see the default. An empty string is kept as it is.
				if (Answer.Titel == null)
					Answer.Titel = TitelDefault;
				return Answer.Titel;
			}
			set
			{
				if (Answer.Titel != value)
				{
					Answer.Titel = value;
					// ReadyToRaiseModelPropertyChangedEvent comes from the base. While it is
					// false, the new value is still stored but no notification is sent.
					if(this.ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged<string>(() => Titel);
					}
				}
			}
		}

		public string Bereich
		{
			get 
			{
				if (Answer.Bereich == null)
					Answer.Bereich = BereichDefault;
				return Answer.Bereich;
			}
			set
			{
				if (Answer.Bereich != value)
				{
					Answer.Bereich = value;
					if(this.ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged<string>(() => Bereich);
					}
				}
			}
		}


		public string Betroffene
		{
			get 
			{
				if (Answer.Betroffene == null)
					Answer.Betroffene = BetroffeneDefault;

				return Answer.Betroffene;
			}
			set
			{
				if (Answer.Betroffene != value)
				{
					Answer.Betroffene = value;
					if (this.ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged<string>(() => Betroffene);
					}
				}
			}
		}

		public string Quelle
		{
			get 
			{
				if (Answer.Quelle == null)
					Answer.Quelle = QuelleDefault;
					
				return Answer.Quelle;
			}
			set
			{
				if (Answer.Quelle != value)
				{
					Answer.Quelle = value;
					if (this.ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged<string>(() => Quelle);
					}
				}
			}
		}

		public ObservableCollection<GesundheitBereichDetailAnswer> Details
		{
			get
			{
				// Reading Details can modify Answer, because a null list is replaced here. This
				// guarantees the view always has a row to edit.
				if (Answer.Details == null)
					Answer.Details = new ObservableCollection<GesundheitBereichDetailAnswer>();

				// Gibt es noch keine Einträge - eine leere Zeile einfügen
				if (Answer.Details.Count == 0)
					Answer.Details.Add(new GesundheitBereichDetailAnswer());

				return Answer.Details;
			}
			set 
			{ 
				if(Answer.Details != value)
				{
					Answer.Details = value;
					if (this.ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged<ObservableCollection<GesundheitBereichDetailAnswer>>(() => Details);
					}
				}
			}
		}
		
		public bool IsVorhabenRelevant
		{
			get
			{
				// A fixed value, so this table is never reported as relevant.
				return false;
			}
		}

		public override bool HasDefaultValue
		{
			get
			{
				// The header getters run first and fill any null value with its default, so an
				// untouched answer compares equal. Betroffene is not compared. Answer.Details is
				// read directly so that no blank row is inserted.
				return (Titel == TitelDefault && Bereich == BereichDefault && Quelle == QuelleDefault &&
						(Answer.Details.Count == 0 || Answer.Details.All(row => row.IsEmpty)));
			}
		}

		public override bool IsConsistent
		{
			get
			{
				bool hasOneLeftOverFilled = false;
				// Answer.Details is read directly, so no blank row is inserted. Examples for a
				// mandatory question: rows [blank, Bereich and count] are consistent. Rows [blank]
				// are inconsistent with TabellePflichtfeld. Rows [source only] are inconsistent
				// with TabellePflichtfeldBereichAnzahlBetroffene, and the check stops at that row.
				foreach (GesundheitBereichDetailAnswer row in Answer.Details)
				{
					if (!row.IsEmpty && !row.IsFilled)
					{
						ErrorText = Resources.TabellePflichtfeldBereichAnzahlBetroffene;
						base.IsConsistent = false;
						return base.IsConsistent;
					} 
					if (!hasOneLeftOverFilled && IsMandatory && row.IsFilled)
						hasOneLeftOverFilled = true;
				}
				// When the question is not mandatory, any mix of blank and complete rows is
				// consistent.
				base.IsConsistent = (IsMandatory ? hasOneLeftOverFilled : true);
				if (!base.IsConsistent)
				{
					ErrorText = Resources.TabellePflichtfeld;
				}
				return base.IsConsistent;
			}
			set
			{
				base.IsConsistent = value;
			}
		}
		#endregion
		#region Constructor

		public GesundheitBereichTable()
		{
			// The new answer starts with an empty detail list. The Details getter adds the first
			// blank row when it is first read.
			Answer = new GesundheitBereichAnswer();
		}
		#endregion
		#region IExtenableCollection Members

		public object AddElement()
		{
			GesundheitBereichDetailAnswer element = new GesundheitBereichDetailAnswer();
			// The row is added to Answer.Details directly, without a property change on this
			// object. The collection reports the addition itself.
			Answer.Details.Add(element);
			return element;
		}

		public int DeleteElement(object row)
		{
			int idx = -1;
			GesundheitBereichDetailAnswer element = row as GesundheitBereichDetailAnswer;
			if (element != null)
			{
				// The index is read before removal. The result is -1 when the argument is not a
				// detail row or is not in the list.
				idx = Answer.Details.IndexOf(element);
				Answer.Details.Remove(element);
			}
			return idx;
		}
		#endregion
	}

}
