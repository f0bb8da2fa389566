/*
 * Contract for a component that exposes its license bit mask and reports whether it is licensed.
 */
namespace Selmevex.Core.License
{
	public interface ILicensedComponent
	{
		int Bit { get; }

		bool IsLicensed();
	}
}
