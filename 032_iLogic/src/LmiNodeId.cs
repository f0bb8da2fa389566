/*
 * Node identifiers, with Invalid at -1 and None at zero as the default.
 */
namespace iLogic
{
	public enum LmiNodeId
	{
		Invalid = -1,
		None = 0,
		Rule = 1,
		ParameterGroup = 2,
		Parameter = 3,
		Root = 0xB,
		ExtendedCadParameter = 0x14,
		SuppressedRule = 0x65
	}
}
