namespace Native
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// The serialization constructor lets the exception cross remoting or serialization boundaries.
	/// </summary>
	[Serializable]
	internal class Exception : System.Exception
	{
		protected Exception(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public Exception(string message, System.Exception innerException) : base(message, innerException)
		{
		}

		public Exception(string message) : base(message)
		{
		}
	}

	[Serializable]
	internal class ModuleLoadException : System.Exception
	{
		/// <summary>
		/// Message text for a failure raised while already handling a module load failure.
		/// </summary>
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public ModuleLoadException(string message, System.Exception innerException) : base(message, innerException)
		{
		}

		public ModuleLoadException(string message) : base(message)
		{
		}
	}
}
