/*
 * Kinds of WFA; NotDefined comes first, so it is the zero default value.
 */
namespace Lanvarex.Wfa.Modules.Basis.Util {
    public enum ArtWfa {
        NotDefined,
        Wfa,
        WfaLight,
        Both,
        WfaBuendelung,
    }
}
