

/*
 * Declares the contract for a Personalaufwand entry: editable amounts, a percentage and a
 * Verwendungsgruppe, lookups keyed by koerperschaft and year, and a parameterless
 * UpdateCalculations method.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand
{
	public interface ITaetigkeit
	{
		bool IsEmpty { get; }
		decimal PbbsaAufwendungenEH { get; set; }
		decimal PersonalaufwendungenEH { get; set; }
		decimal Prozentsatz { get; set; }
		string Verwendungsgruppe { get; set; }
		decimal GetAmountEH(string koerperschaft);
		decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft);
		decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft);
		decimal GetVbaes(string koerperschaft);
		decimal GetVbaes(string koerperschaft, string verwendungsgruppe);
		void UpdateCalculations();
	}
}
