/*
 * Questionnaire page that holds a user-extendable list of information obligation sub-pages and two
 * explanatory text questions. It totals the count, time and direct costs over those sub-pages.
 * AddElement numbers a new entry from its position. DeleteElement renumbers the entries after a
 * removed one and raises change notifications for all three totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.Resources;
using Microsoft.Practices.Prism.ViewModel;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Models;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models
{
	public class Informationsverpflichtungen : Page, IExtendableCollection
	{
		public Informationsverpflichtungen()
		{
			ID = "Informationsverpflichtungen";
			IsEnabled = false;
			UserMayAddChildIParentElements = true;
			DefaultAddableElementDisplayName = "Informationsverpflichtung";
			Children.Add(new TextQuestionTextTop { ID = "Erlaeuterung_Ergebnisdokument_Txt", IsMandatory = true, Rows = 8, MaxLength = 50000 });
			Children.Add(new TextQuestionTextTopWithRemark { ID = "Ivp_Erlaeuterung", Rows = 8, MaxLength = 50000 });
		}

		public int AnzahlIVPs
		{
			// Only sub-pages of type Informationsverpflichtung are counted or summed; other
			// sub-pages are ignored.
			get { return SubPages.OfType<Informationsverpflichtung>().Count(); }
		}

		public double ZeitaufwandGesamt
		{
			get { return SubPages.OfType<Informationsverpflichtung>().Sum(i => i.ZeitaufwandIVP); }
		}

		public decimal DirekteKostenGesamt
		{
			get { return SubPages.OfType<Informationsverpflichtung>().Sum(i => i.DirekteKostenIVP); }
		}

		#region IExtendableCollection Members

		public object AddElement()
		{
			// The number is SubPages.Count + 1; three existing sub-pages give number 4.
			var answer = new Informationsverpflichtung(SubPages.Count + 1);
			// Passes the parent's notification readiness setting on to the new child.
			answer.ReadyToRaiseModelPropertyChangedEvent = ReadyToRaiseModelPropertyChangedEvent;
			SubPages.Add(answer);
			RaisePropertyChanged(() => AnzahlIVPs);
			return answer;
		}

		public int DeleteElement(object element)
		{
			var ivp = (Informationsverpflichtung)element;
			var index = SubPages.IndexOf(ivp);
			// An element not found in SubPages changes nothing, and -1 is returned.
			if (index > -1)
			{
				SubPages.Remove(ivp);
				// Deleting number 2 of 4 moves the former 3 and 4 to indexes 1 and 2, where they
				// become numbers 2 and 3 with matching display names.
				for (int i = index; i < SubPages.Count; i++)
				{
					((Informationsverpflichtung)SubPages[i]).Number = i + 1;
					((Informationsverpflichtung)SubPages[i]).UpdateUserFriendlyName(i + 1);
				}
				RaisePropertyChanged(() => AnzahlIVPs);
				RaisePropertyChanged(() => ZeitaufwandGesamt);
				RaisePropertyChanged(() => DirekteKostenGesamt);
			}
			return index;
		}

		#endregion
	}
}
