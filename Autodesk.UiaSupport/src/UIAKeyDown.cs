using System;
using System.Collections.Generic;

namespace Autodesk.UiaSupport
{
    /// <summary>
    /// Flags a key as held down while a replayed action runs (using (new UIAKeyDown(key)) {...}),
    /// so the code it reaches can ask IsFlagOn instead of reading the real keyboard. Scopes nest.
    /// </summary>
    public sealed class UIAKeyDown : IDisposable
    {
        private static readonly Dictionary<VirtualKeyShort, int> s_Down = new Dictionary<VirtualKeyShort, int>();

        private readonly VirtualKeyShort _key;
        private bool _disposed;

        public UIAKeyDown(VirtualKeyShort key)
        {
            _key = key;
            lock (s_Down)
            {
                s_Down.TryGetValue(key, out int count);
                s_Down[key] = count + 1;
            }
        }

        public static bool IsFlagOn(VirtualKeyShort key)
        {
            lock (s_Down)
            {
                return s_Down.ContainsKey(key);
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            lock (s_Down)
            {
                if (--s_Down[_key] == 0)
                {
                    s_Down.Remove(_key);
                }
            }
        }
    }
}
