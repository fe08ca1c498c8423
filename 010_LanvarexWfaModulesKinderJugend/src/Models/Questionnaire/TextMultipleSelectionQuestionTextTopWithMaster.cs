/*
 * Implements a multiple-selection question that keeps two views in step. Answer holds the chosen
 * option texts, and PossibleAnswers holds one ListSelectItemAdvanced per option text, loaded
 * lazily from the "Option_{0}" resources. A change to Answer marks the matching items as selected
 * through Answer_CollectionChanged. Toggling an item adds or removes its text in Answer through
 * Item_IsSelectedChanged. The changingAnswer flag stops that second path from writing back while
 * the first one runs. The last option acts as a master: while it is selected, every other option
 * is disabled.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Collections.Specialized;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.KinderJugend.Models.Questionnaire
{
	public class TextMultipleSelectionQuestionTextTopWithMaster : CollectionQuestion<string>
	{
		/// <summary>
		/// Moves the CollectionChanged subscription from the old collection to the new one, so only
		/// the current collection drives the item selection.
		/// </summary>
		public override ObservableCollection<string> Answer
		{
			get
			{
				return base.Answer;
			}
			set
			{
				if (value != base.Answer)
				{
					if (base.Answer != null) base.Answer.CollectionChanged -= Answer_CollectionChanged;
					base.Answer = value;
					base.Answer.CollectionChanged += Answer_CollectionChanged;
				}
			}
		}

		public override bool HasDefaultValue
		{
			get
			{
				//nicht beantwortet
				return this.Answer.Count == 0;
			}
		}
		
		public override bool IsConsistent
		{
			// Consistent when the question is optional, or when at least one option has been
			// chosen.
			get { return !IsMandatory || !HasDefaultValue; }
			set { }
		}

		private ObservableCollection<ListSelectItemAdvanced> possibleAnswers;
		public ObservableCollection<ListSelectItemAdvanced> PossibleAnswers
		{
			get
			{
				// The list is rebuilt whenever it is null or empty, and the setter runs on the
				// rebuilt list.
				if (possibleAnswers == null || possibleAnswers.Count == 0)
				{
					var answers = GetResourceList("Option_{0}").Select(s => new ListSelectItemAdvanced(s));
					PossibleAnswers = new ObservableCollection<ListSelectItemAdvanced>(answers);
				}
				return possibleAnswers;
			}
			set
			{
				if (possibleAnswers != value)
				{
					// Old items are unsubscribed first. Each new item's IsSelected is then synced
					// from Answer before its handler is attached, so this sync never feeds back
					// into Answer. Finally, if Answer already holds the last option, all earlier
					// options start disabled, and the last item gets a top margin of 15 instead of
					// 0.
					int count;
					if (possibleAnswers != null)
					{
						foreach (var item in possibleAnswers)
							item.IsSelectedChanged -= Item_IsSelectedChanged;
					}
					possibleAnswers = value;
					foreach (var item in possibleAnswers)
					{
						item.IsSelected = Answer.Contains(item.ChoiceText);
						item.IsSelectedChanged += Item_IsSelectedChanged;
					}
					count = possibleAnswers.Count - 1;
					if (possibleAnswers[count].IsSelected)
					{
						for (int i = 0; i < count; i++)
							possibleAnswers[i].IsEnabled = false;
					}
					possibleAnswers[count].Margin = new System.Windows.Thickness(20, 15, 5, 5);
				}
			}
		}
		/// <summary>
		/// True only while Answer_CollectionChanged is running.
		/// </summary>
		bool changingAnswer = false;
		public TextMultipleSelectionQuestionTextTopWithMaster()
		{
			Answer = new ObservableCollection<string>();
		}

		/// <summary>
		/// NewItems are selected before OldItems are cleared. With the flag set,
		/// Item_IsSelectedChanged only adjusts enabling and leaves Answer alone.
		/// </summary>
		void Answer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			changingAnswer = true;
			SetAllSelected(e.NewItems, true);
			SetAllSelected(e.OldItems, false);
			RaisePropertyChanged(() => Answer);
			changingAnswer = false;
		}

		/// <summary>
		/// A Reset event carries null item lists, which are skipped here. Texts with no matching
		/// option are ignored.
		/// </summary>
		void SetAllSelected(IList list, bool select)
		{
			if (list != null)
				foreach (var item in list.OfType<string>())
				{
					var psitem = PossibleAnswers.FirstOrDefault(it => it.ChoiceText == item);
					if (psitem != null)
						psitem.IsSelected = select;
				}
		}

		/// <summary>
		/// The master rule runs even while changingAnswer is set. With four options, selecting the
		/// fourth disables the first three, and clearing it enables them again. The Contains checks
		/// keep Answer free of duplicates.
		/// </summary>
		protected void Item_IsSelectedChanged(ListSelectItemAdvanced sender, EventArgs e)
		{
			if (sender == PossibleAnswers[PossibleAnswers.Count - 1])
			{
				for (int i = 0; i < PossibleAnswers.Count - 1; i++)
					PossibleAnswers[i].IsEnabled = !sender.IsSelected;
			}
			if (!changingAnswer)
			{
				if (sender.IsSelected)
				{
					if (!Answer.Contains(sender.ChoiceText))
						Answer.Add(sender.ChoiceText);
				}
				else
				{
					if (Answer.Contains(sender.ChoiceText))
						Answer.Remove(sender.ChoiceText);
				}
			}
		}
	}

	/// <summary>
	/// Raises its typed event before PropertyChanged, and only on a real change of value.
	/// </summary>
	public class ListSelectItemAdvanced : NotificationObject
	{
		public delegate void ListSelectItemAdvancedChangedEventHandler(ListSelectItemAdvanced sender, EventArgs e);

		public event ListSelectItemAdvancedChangedEventHandler IsSelectedChanged;
		public event ListSelectItemAdvancedChangedEventHandler IsEnabledChanged;
		public string ChoiceText
		{
			get;
			private set;
		}
		protected bool isSelected = false;
		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				if (isSelected != value)
				{
					isSelected = value;
					var handler = IsSelectedChanged;
					if (handler != null) handler(this, new EventArgs());
					RaisePropertyChanged(() => IsSelected);
				}
			}
		}
		protected bool isEnabled = true;
		public bool IsEnabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					var handler = IsEnabledChanged;
					if (handler != null) handler(this, new EventArgs());
					RaisePropertyChanged(() => IsEnabled);
				}
			}
		}
		/// <summary>
		/// The default margin is 20 left, 0 top, 5 right and 5 bottom.
		/// </summary>
		protected System.Windows.Thickness margin = new System.Windows.Thickness(20, 0, 5, 5);
		public System.Windows.Thickness Margin
		{
			get { return margin; }
			set
			{
				if (value != margin)
				{
					margin = value;
					RaisePropertyChanged(() => Margin);
				}
			}
		}
		public ListSelectItemAdvanced(string text)
		{
			ChoiceText = text;
		}
	}
}
