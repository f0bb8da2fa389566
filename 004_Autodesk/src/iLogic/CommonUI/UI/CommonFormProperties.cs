using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
	[CLSCompliant(false)]
	public class CommonFormProperties
	{
		/// <summary>
		/// A zero handle means no shared owner has been set, and forms keep their own owner.
		/// </summary>
		public static IntPtr CommonWindowOwner { get; set; }

		/// <summary>
		/// When null, forms keep their designer font.
		/// </summary>
		public static System.Drawing.Font CommonWindowFont { get; set; }

        /// <summary>
        /// Sets the common window owner which is applied in all forms
        /// that use the <see cref="CommonForm"/> as their base-class.
        /// The method is neither inlined nor optimized, to avoid crashes of Inventor
        /// when it is called from another assembly.
        /// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public static void SetCommonWindowOwner(IntPtr ownerWindowHandle)
		{
			CommonWindowOwner = ownerWindowHandle;
		}

		public static void SetInventorDisplayFont(Inventor.Application inventorApp)
		{
			CommonWindowFont = GetInventorDisplayFont(inventorApp);
		}

		public static System.Drawing.Font GetInventorDisplayFont(Inventor.Application inventorApp)
		{
			var fontName = inventorApp.GeneralOptions.TextAppearance;
			var fontSize = inventorApp.GeneralOptions.TextSize;
			try
			{
				// An unknown font name or an invalid size raises ArgumentException; null is
				// returned so callers keep their current font.
				return new System.Drawing.Font(fontName, fontSize);
			}
			catch (System.ArgumentException)
			{
				return null;
			}
		}
	}
}
