/*
 * A mutable value type with public fields that group one investment item's purchase details (date,
 * quantity, price, total, Nutzungsdauer) and its sale details (date, quantity, price, total).
 * Being internal, it is visible only inside this assembly.
 */
using System;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Finanzen.Rendering
{
	struct InvestData
	{
		public DateTime Anschaffungsdatum ;
		public string Bezeichnung ;
		public string Anschaffungstyp ;
		public string Koerperschaft ;
		public int Nutzungsdauer ;
		public int KaufMenge ;
		public decimal Kaufpreis ;
		public decimal AnschaffungGesamt ;
		public DateTime Verkaufsdatum ;
		public int VerkaufMenge ;
		public decimal Verkaufspreis ;
		public decimal VerkaufGesamt ;
	}
}
