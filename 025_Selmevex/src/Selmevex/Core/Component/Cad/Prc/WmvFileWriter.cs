/*
 * Holds the native media wrapper and frame buffer used to write video frames, and frees both
 * through Module1 when disposed. Native memory is released only on the disposing path.
 */
namespace Selmevex.Core.Component.Cad.Prc
{
	using Selmevex.Core.Framework.Utility;
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	public class WmvFileWriter : IViewBitmapStream, IDisposable
	{
		/// <summary>
		/// Terminates and deletes the 56-byte wrapper, then frees the frame buffer. Nulling both
		/// fields makes a repeated call skip the wrapper and pass a null buffer.
		/// </summary>
		private unsafe void ReleaseNativeResources()
		{
			MFWrapper* ptr = this.mfwrapper;
			if (ptr != null)
			{
				Module1.MFTerminate(ptr);
				Module1.delete((void*)ptr, 56ul);
				this.mfwrapper = null;
			}
			Module1.ReleaseBlock((void*)this.videoFrameBuffer);
			this.videoFrameBuffer = null;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.ReleaseNativeResources();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private uint videoWidth;

		private uint videoHeight;

		private unsafe MFWrapper* mfwrapper;

		private unsafe uint* videoFrameBuffer;
	}
}
