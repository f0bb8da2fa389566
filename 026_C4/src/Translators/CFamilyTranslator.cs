/*
 * Opaque 480-byte native translator layout, with a nested 24-byte parameter-info layout whose
 * static destroy hook calls native code.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Translators {
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size=480)] struct CFamilyTranslator {
        [NativeCppClass, StructLayout(LayoutKind.Sequential, Size=24)] internal struct TableParamInfo {
            long _bits0;

            public static unsafe void _Destroy(TableParamInfo* info) {
                NativeMethods.TableParamInfoDestroy(info);
            }
        }

        long _bits0;
    }
}
