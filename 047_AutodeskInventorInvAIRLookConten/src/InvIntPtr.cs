/*
 * Wraps a native handle tagged as an icon or a GDI object and frees it with the matching InvUtil
 * call, from Dispose or the finalizer. The Disposed flag keeps a handle from being freed twice.
 */
using System;
using Util = Autodesk.Inventor.InvAIRLookResources.Util;

namespace Autodesk.Inventor.InvAIRLookContent;

public class InvIntPtr : IDisposable
{
	public enum IntPtrType
	{
		eIcon,
		eGdiObject,
	}

	public InvIntPtr(IntPtr ptr, IntPtrType type)
	{
		Pointer = ptr;

		PType = type;

		Disposed = false;
	}

	~InvIntPtr()
	{
		CleanUp(false);
	}

	public void Dispose()
	{
		CleanUp(true);

		// The handle is already freed, so the finalizer has nothing left to do.
		GC.SuppressFinalize(this);
	}

	private void CleanUp(bool disposing)
	{
		if (!Disposed)
		{
			if (PType == IntPtrType.eIcon)
			{
				InvAIRLookResources.Util.InvUtil.DestroyIcon(Pointer);
			}
			else if (PType == IntPtrType.eGdiObject)
			{
				InvAIRLookResources.Util.InvUtil.DeleteGdiObject(Pointer);
			}
		}

		Disposed = true;
	}

	public IntPtr Pointer { get; set; }

	public IntPtrType PType { get; set; }

	private bool Disposed { get; set; }
}
