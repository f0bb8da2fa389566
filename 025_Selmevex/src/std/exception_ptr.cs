/*
 * Mirrors a 16-byte native exception_ptr and forwards copy and destruction to Module1 through raw
 * pointers. AssignFrom does nothing when the target is null.
 */
namespace std
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=16)]
	internal struct exception_ptr
    {
        private long cls;

		[SpecialName]
        public static unsafe void AssignFrom(exception_ptr* target, exception_ptr* source) {
			if (target != null) {
				Module1.AssignExceptionPtr(target, source);
			}
		}

		[SpecialName]
		public static unsafe void Release(exception_ptr* target) {
			Module1.DestroyExceptionPtr(target);
		}
	}
}
