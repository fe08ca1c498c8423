/*
 * Three-state enums whose zero value, NotDefined, is the default for unset fields.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Util
{
	public enum YesNoUndefined
	{
		NotDefined = 0,
		Yes = 1,
		No = 2,
	}


	public enum Groessenordnung
	{
		NotDefined = 0,
		Unter100000Euro = 1,
		Ueber100000Euro = 2,
	}
}
