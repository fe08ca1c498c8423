/*
 * A question whose answer is an observable list of BeteiligungAnswer rows, starting with one blank
 * row. AddElement and DeleteElement add and remove rows, and each reports Answer as changed. The
 * collection handler subscribes to every added row and unsubscribes every removed one, so an edit
 * inside any row is also reported as a change of Answer. IsEmpty treats the table as empty until
 * some row holds data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models;
using System.Linq.Expressions;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
	public class BeteiligungTable : Question<ObservableCollection<BeteiligungAnswer>>, IExtendableCollection
	{
		public bool IsEmpty
		{
			get
			{
				bool res = true;
				// A null or empty list counts as empty. Otherwise the loop stops at the first row
				// that has data.
				if (Answer != null && Answer.Count > 0)
				{
					foreach (BeteiligungAnswer row in Answer)
					{
						if (!row.IsEmpty)
						{
							res = false;
							break;
						}
					}
				}
				return res;
			}
		}


		public string TableTitle
		{
			get
			{
				return Resources.ProzesseBeteiligungTabelleName;
			}
		}

		public BeteiligungTable()
		{
			answer = new ObservableCollection<BeteiligungAnswer>();
			// The handler is attached before the first row is added, so that row is subscribed too
			// and its edits raise Answer.
			answer.CollectionChanged += new NotifyCollectionChangedEventHandler(Answer_CollectionChanged);
			answer.Add(new BeteiligungAnswer());
		}

		public object AddElement()
		{
			BeteiligungAnswer element = new BeteiligungAnswer();
			Answer.Add(element);
			RaisePropertyChanged<ObservableCollection<BeteiligungAnswer>>(() => Answer);
			return element;
		}

		public int DeleteElement(object row)
		{
			int idx = -1;
			BeteiligungAnswer element = row as BeteiligungAnswer;
			if (element != null)
			{
				// The index is read before removal, so the caller gets the row's former position.
				// The result is -1 when the argument is not a BeteiligungAnswer or is not in the
				// list.
				idx = Answer.IndexOf(element);
				Answer.Remove(element);
				RaisePropertyChanged<ObservableCollection<BeteiligungAnswer>>(() => Answer);
			}
			return idx;
		}

		/// <summary>
		/// Keeps row subscriptions in step with the list: handlers are attached to items in
		/// NewItems and detached from items in OldItems.
		/// </summary>
		private void Answer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				foreach (BeteiligungAnswer item in e.NewItems.OfType<BeteiligungAnswer>())
					item.PropertyChanged += new PropertyChangedEventHandler(BeteiligungAnswer_Changed);
			}
			if (e.OldItems != null)
			{
				foreach (BeteiligungAnswer item in e.OldItems.OfType<BeteiligungAnswer>())
					item.PropertyChanged -= new PropertyChangedEventHandler(BeteiligungAnswer_Changed);
			}
		}

		private void BeteiligungAnswer_Changed(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChanged<ObservableCollection<BeteiligungAnswer>>(() => Answer);
		}


	}
}
