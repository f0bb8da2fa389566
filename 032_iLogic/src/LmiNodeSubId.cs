/*
 * Node sub-identifiers, with Invalid at -1 and None at zero as the default.
 */
namespace iLogic
{
	public enum LmiNodeSubId
	{
		Invalid = -1,
		None = 0,
		StringParameter = 0x3E9,
		BooleanParameter = 0x3EA
	}
}
