/*
 * Keeps one process-wide flag, a static bool behind a property, which starts false and is shared
 * by every caller.
 */
namespace Lanvarex.Wfa.DataStructures {
    public static class Util {
        private static bool ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestelltTmp;

        public static bool ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt {
            get => ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestelltTmp;
            set => ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestelltTmp = value;
        }
    }
}
