/*
 * Counts a name as not renamed only when it is 'd' followed by digits, such as d12. Names such as
 * d, d1x or w3 count as renamed.
 */
namespace Autodesk.iLogic.Common.Utility
{
	public class ParameterUtil
	{
		public static bool IsParameterNameRenamed(string paramName)
		{
			if (paramName.Length < 2)
				return true;

			if (paramName[0] != 'd')
				return true;

			int i = 0;
			foreach (var c in paramName)
			{
				if (i > 0 && !char.IsDigit(c))
					return true;
				i++;
			}

			return false;
		}
	}
}
