/*
 * Declares an internal class with no members or behavior.
 */
using System.Security.AccessControl;

namespace vc.cppcli.modopts
{
    class ThisPointer
    {
    }
}
