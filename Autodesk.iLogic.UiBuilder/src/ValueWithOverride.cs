namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// A value read from the host, and whether an observer of the form gave it in place of the real
	/// one.
	/// </summary>
	public class ValueWithOverride<T>
	{
		public ValueWithOverride(T value)
			: this(value, false)
		{ }

		public ValueWithOverride(T value, bool isOverridden)
		{
			Value = value;
			IsOverridden = isOverridden;
		}

		public T Value { get; private set; }

		public bool IsOverridden { get; private set; }
	}
}
