/*
 * Plain data holder for the Gesundheit-Bereich table: header texts in public fields and detail
 * rows in a list that starts empty. The fields raise no notifications.
 */
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.ViewModel;


namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
	public class GesundheitBereichAnswer : NotificationObject
	{
		public string Titel;
		public string Bereich;
		public string Betroffene;
		public string Quelle;
		public ObservableCollection<GesundheitBereichDetailAnswer> Details = new ObservableCollection<GesundheitBereichDetailAnswer>();
		
		public GesundheitBereichAnswer()
		{
		}
	}
}
