/*
 * Disposable license manager whose one operation checks out the application license, taking a flag
 * named vmTypeNeeded.
 */
using System;

namespace Selmevex.Core.License
{
    public interface ILicenseManager : IDisposable
    {
        void TryCheckoutAppLicense(bool vmTypeNeeded);
    }
}
