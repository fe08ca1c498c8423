using System;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Util
{
	/// <summary>
	/// Enumeration der Bereiche für die Berechnung der gesamtwirtschaftlichen Auswirkungen.
	/// Die Reihenfolge der Enumerationselemente zählt, da die Daten direkt (Laufzeitperformance) über den Index angesprochen werden.
	/// </summary>
    public enum EnumAuswirkungenBereiche
    {
        /// <summary>
        /// Explicit values 0 to 9 alternate public and private for each investment kind, so an even
        /// index is public and the next odd index is its private counterpart.
        /// </summary>
        InvestitionenOeffentlichWohnbau = 0,
        InvestitionenPrivatWohnbau = 1,
        InvestitionenOeffentlichSonstigerBau = 2,
        InvestitionenPrivatSonstigerBau = 3,
        InvestitionenOeffentlichAusruestung = 4,
        InvestitionenPrivatAusruestung = 5,
        InvestitionenOeffentlichFahrzeuge = 6,
        InvestitionenPrivatFahrzeuge = 7,
        InvestitionenOeffentlichSonstige = 8,
        InvestitionenPrivatSonstige = 9,
        /// <summary>
        /// Takes 10, 11 and 12 by implicit numbering; inserting a member above shifts these indices
        /// and misaligns any data addressed by position.
        /// </summary>
        KonsumOeffentlich,
        KonsumPrivat,
        Export
    }

	/// <summary>
	/// Enumeration der Multiplikatoren für die Berechnung der gesamtwirtschaftlichen Auswirkungen.
	/// Die Reihenfolge der Enumerationselemente zählt, da die Daten direkt (Laufzeitperformance) über den Index angesprochen werden.
	/// </summary>
	public enum EnumMultiplikatoren
	{
		/// <summary>
		/// Implicit values 0 to 8 are used as column indices, so add new members only at the end.
		/// </summary>
		Wertschoepfung,
		Beschaeftigung,
		Import,
		UnselbstaendigeBeschaeftigung,
		UnselbstaendigeBeschaeftigungFrauen,
		UnselbstaendigeBeschaeftigungMaenner,
		UnselbstaendigeBeschaeftigung1524,
		UnselbstaendigeBeschaeftigung2549,
		UnselbstaendigeBeschaeftigung50plus
	}

}
