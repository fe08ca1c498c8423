/*
 * Abstract base for personnel-expense items that passes every constructor argument unchanged to
 * AegItemBase and makes items sortable by their CompareString.
 */
using System;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu
{
    public abstract class PersonalaufwandItem : AegItemBase, IComparable
    {
        #region constructors

        public PersonalaufwandItem(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
            : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
        {
        }
        #endregion

        #region public properties

        public abstract decimal Vbaes { get; }
        public abstract decimal Prozentsatz { get; set; }
        public abstract string CompareString { get; }
        #endregion

        #region IComparable

        public int CompareTo(object other)
        {
            // Null or any object that is not a PersonalaufwandItem compares as equal (0) instead
            // of throwing.
            if (!(other is PersonalaufwandItem)) return 0;
            // Uses string.CompareTo, so the order follows the current culture's string comparison.
            return CompareString.CompareTo((other as PersonalaufwandItem).CompareString);
        }
        #endregion
    }
}
