using System;

namespace Autodesk.iLogic.Exec.Security
{
	/// <summary>
	/// Saves <see cref="OurDomainManager.NoRuleSuppliedLoads"/> while compiling rule source and restores it on dispose.
	/// </summary>
	internal sealed class NoRuleSuppliedLoadsScope : IDisposable
	{
		private readonly bool _savedValue;

		internal static NoRuleSuppliedLoadsScope ForCompile()
		{
			return new NoRuleSuppliedLoadsScope();
		}

		private NoRuleSuppliedLoadsScope()
		{
			// Captures the current value; Dispose writes it back, undoing any change made inside
			// the scope.
			_savedValue = OurDomainManager.NoRuleSuppliedLoads;
		}

		public void Dispose()
		{
			OurDomainManager.NoRuleSuppliedLoads = _savedValue;
		}
	}

	/// <summary>
	/// Sets <see cref="OurDomainManager.SuppressResolveFallback"/> while compiling rule source.
	/// </summary>
	internal sealed class ResolveFallbackScope : IDisposable
	{
		private readonly bool _savedValue;

		internal static ResolveFallbackScope Suppress()
		{
			return new ResolveFallbackScope();
		}

		private ResolveFallbackScope()
		{
			_savedValue = OurDomainManager.SuppressResolveFallback;
			// Must be disposed, usually with using, or the flag stays set. Nested scopes restore
			// correctly only when disposed in reverse order.
			OurDomainManager.SuppressResolveFallback = true;
		}

		public void Dispose()
		{
			OurDomainManager.SuppressResolveFallback = _savedValue;
		}
	}
}
