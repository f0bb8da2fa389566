/*
 * Caches brushes and icons that are identified by native 32-bit keys. Each cache is an append-only
 * array addressed by a compact ushort index. UInt16.MaxValue serves as the "none" result in every
 * lookup. Colours become SolidColorBrushes. Icons are fetched as native handles through
 * BrowserUtil.CommTerm, converted to BitmapSources, and then destroyed. Icons can be replaced one
 * at a time in place or dropped all together, and ordinary and state icons are kept in separate
 * caches.
 */
using System;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Inventor.UIModel.Browser
{
    internal class NativeIndexVector<T>
    {
        /// <summary>
        /// The array grows by 20 slots at a time: adding the 21st element (index 20) grows it from
        /// 20 to 40.
        /// </summary>
        private const int _INC_STEP = 20;

        /// <summary>
        /// The map's count is the next free index, so elements are never removed and indices stay
        /// stable.
        /// </summary>
        private Dictionary<UInt32, UInt16> _NativeIndexToThisIndex = new Dictionary<UInt32, UInt16>();

        private T[] _Collection = new T[_INC_STEP];

        /// <summary>
        /// The index is not checked against the element count. A slot within capacity that was
        /// never filled returns default(T).
        /// </summary>
        public T this[UInt16 index]
        {
            get { return _Collection[index]; }
            set { _Collection[index] = value; }
        }

        /// <summary>
        /// Adds the element and returns the index.
        /// </summary>
        public UInt16 AddNew(UInt32 nNativeIndex, T t)
        {
            // Adding a native index that is already present makes Dictionary.Add throw below.
            UInt16 thisIndex = (UInt16)_NativeIndexToThisIndex.Count;
            if (thisIndex >= _Collection.Length)
            {
                // resize
                T[] newCollection = new T[_Collection.Length + _INC_STEP];
                Array.Copy(_Collection, newCollection, _Collection.Length);
                _Collection = newCollection;
            }

            _Collection[thisIndex] = t;
            _NativeIndexToThisIndex.Add(nNativeIndex, thisIndex);

            return thisIndex;
        }

        public UInt16 NativeIndexToThisIndex(UInt32 nNativeIndex)
        {
            UInt16 thisIndex = UInt16.MaxValue;
            // TryGetValue fills thisIndex on a hit; a miss falls through to the sentinel.
            if (_NativeIndexToThisIndex.TryGetValue(nNativeIndex, out thisIndex) == true)
                return thisIndex;

            return UInt16.MaxValue;
        }
    }


    internal static class Global
    {
        /// <summary>
        /// The three caches are independent, so one native key can have different indices in each.
        /// </summary>
        private static NativeIndexVector<SolidColorBrush> _SolidColorBrushes = new NativeIndexVector<SolidColorBrush>();
        private static NativeIndexVector<BitmapSource> _BrowserIcons = new NativeIndexVector<BitmapSource>();
        private static NativeIndexVector<BitmapSource> _BrowserStateIcons = new NativeIndexVector<BitmapSource>();

        /// <summary>
        /// Color is packed as RGB(0x00|Blue|Green|Red)
        /// 
        /// </summary>
        public static UInt16 GetSolidColorBrushIndex(UInt32 nColor)
        {
            // The cache key is the full packed value, so 0xFF336699 and 0x00336699 get separate
            // brushes even though both have the same colour.
            UInt16 index = _SolidColorBrushes.NativeIndexToThisIndex(nColor);
            if (index != UInt16.MaxValue)
                return index;

            // Example: 0x00336699 gives r 0x99, g 0x66, b 0x33; the top byte is ignored.
            byte r = (byte)(nColor & 0x000000FF);
            byte g = (byte)((nColor & 0x0000FF00) >> 8);
            byte b = (byte)((nColor & 0x00FF0000) >> 16);

            Color systemColor = Color.FromRgb(r, g, b);

            SolidColorBrush brush = new SolidColorBrush(systemColor);

            index = _SolidColorBrushes.AddNew(nColor, brush);

            return index;
        }

        /// <summary>
        /// Expects an index returned by GetSolidColorBrushIndex.
        /// </summary>
        public static SolidColorBrush GetSolidColorBrush(UInt16 index)
        {
            return _SolidColorBrushes[index];
        }
        
        public static UInt16 GetBrowserIconIndex(UInt32 nNativeIconIndex)
        {
            return _GetBrowserIconIndex(nNativeIconIndex, false);
        }

        public static UInt16 GetBrowserStateIconIndex(UInt32 nNativeIconIndex)
        {
            return _GetBrowserIconIndex(nNativeIconIndex, true);
        }

        public static BitmapSource GetBrowserIcon(UInt16 index)
        {
            // MaxValue maps to null, so a failed index lookup can be passed straight through.
            if (index == UInt16.MaxValue)
                return null;
            return _BrowserIcons[index];
        }

        public static BitmapSource GetBrowserStateIcon(UInt16 index)
        {
            if (index == UInt16.MaxValue)
                return null;
            return _BrowserStateIcons[index];
        }

        /// <summary>
        /// Fetches from native even when the icon is cached, so a fresh image can replace the old
        /// one.
        /// </summary>
        public static UInt16 RefreshBrowserIcon(UInt32 nNativeIconIndex, bool bIsStateIcon)
        {
            IntPtr iconHandle = BrowserUtil.CommTerm.GetNodeIcon(nNativeIconIndex, bIsStateIcon);
            // When no handle comes back, the cache is left unchanged and the sentinel is returned.
            if(iconHandle == IntPtr.Zero)
                return UInt16.MaxValue;

            try
            {
                NativeIndexVector<BitmapSource> iconCollection = bIsStateIcon ? _BrowserStateIcons : _BrowserIcons;

                UInt16 index = iconCollection.NativeIndexToThisIndex(nNativeIconIndex);
                BitmapSource bitsrc = Imaging.CreateBitmapSourceFromHIcon(iconHandle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                
                if (index == UInt16.MaxValue)
                {
                    index = iconCollection.AddNew(nNativeIconIndex, bitsrc);
                }
                else
                {
                    // Replacing the image in its existing slot keeps every index handed out
                    // earlier valid.
                    iconCollection[index] = bitsrc;
                }

                return index;
            }
            finally
            {
                // The finally block destroys the native icon handle even when the conversion
                // throws.
                NativeMethods.DestroyIcon(iconHandle);
            }
        }

        public static void RefreshBrowserIconAll()
        {
            // Indices handed out before this call become stale. Later lookups refill the caches
            // from index 0 in request order, so the same number may then name a different icon.
            _BrowserIcons = new NativeIndexVector<BitmapSource>();
            _BrowserStateIcons = new NativeIndexVector<BitmapSource>();
        }

        private static UInt16 _GetBrowserIconIndex(UInt32 nNativeIconIndex, bool bIsStateIcon)
        {
            NativeIndexVector<BitmapSource> iconCollection = bIsStateIcon ? _BrowserStateIcons : _BrowserIcons;

            // A cached icon is returned without calling into native code.
            UInt16 index = iconCollection.NativeIndexToThisIndex(nNativeIconIndex);
            if (index != UInt16.MaxValue)
                return index;

            IntPtr iconHandle = BrowserUtil.CommTerm.GetNodeIcon(nNativeIconIndex, bIsStateIcon);
            // A failed fetch is not cached, so the next request tries again.
            if (iconHandle == IntPtr.Zero)
                return UInt16.MaxValue;

            BitmapSource bitsrc = Imaging.CreateBitmapSourceFromHIcon(iconHandle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            index = iconCollection.AddNew(nNativeIconIndex, bitsrc);

            NativeMethods.DestroyIcon(iconHandle);

            return index;
        }
    }
}
