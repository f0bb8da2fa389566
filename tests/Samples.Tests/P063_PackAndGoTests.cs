namespace Samples.Tests
{
    using System;
    using Xunit;

    public class P063_PackAndGoTests
    {
        [Fact]
        public void Main_LoadsTheApprenticeServerFromTheFixedWindowsFolder_WhichFailsHere()
        {
            var (output, failure) = P017_SimpleApprenticeRegFreeTests.RunMain(typeof(global::InventorUtilities).Assembly, "");

            Assert.Equal(@"Loading Apprentice Server from: C:\Program Files\Autodesk\Inventor 2027\Bin" + Environment.NewLine, output);
            Assert.IsType<DllNotFoundException>(failure);
        }
    }
}
