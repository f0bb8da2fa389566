/*
 * Tests the AxIpjProjectTreeCtrl wrapper by calling its event multicaster directly through the
 * control's event interface, standing in for the ActiveX control. Each test builds a wrapper,
 * wraps it in a multicaster and subscribes to the wrapper's events. It then fires the sink methods
 * and checks the arguments, the ref veto round trip and the sender. Without an attached control,
 * the wrapper's members throw InvalidActiveXStateException.
 */
using System;
using System.Windows.Forms;
using AxIPJPROJECTTREELib;
using Xunit;

namespace SmallLibs.Tests
{
    // The wrapper's events come from the control through its multicaster (the sink that CreateSink
    // connects); here the test plays the control and calls the sink as IPJPROJECTTREELib's event interface.
    public class P052_AxIpjProjectTreeTests
    {
        [Fact]
        public void OpenIncludedProject_TheVetoGoesToTheHandlerAndBack_SenderIsTheWrapper()
        {
            var ctrl = new AxIpjProjectTreeCtrl();
            // The multicaster turns each interface call into the matching wrapper event.
            IPJPROJECTTREELib._IIpjProjectTreeCtrlEvents sink = new AxIpjProjectTreeCtrlEventMulticaster(ctrl);
            object sender = null;
            bool given = false;
            // The handler records the sender and the incoming veto, then clears the veto so the
            // change has to travel back through the ref parameter.
            ctrl.OnOpenIncludedProject += (s, e) => { sender = s; given = e.pVeto; e.pVeto = false; };

            bool veto = true;
            // The veto starts true; after the call it holds whatever the handler left in e.pVeto.
            sink.OnOpenIncludedProject(ref veto);

            Assert.True(given);
            Assert.False(veto);
            Assert.Same(ctrl, sender);
        }

        [Fact]
        public void MouseClickAndOpenedEvents_ReachTheirOwnWrapperEvents()
        {
            var ctrl = new AxIpjProjectTreeCtrl();
            IPJPROJECTTREELib._IIpjProjectTreeCtrlEvents sink = new AxIpjProjectTreeCtrlEventMulticaster(ctrl);
            _IIpjProjectTreeCtrlEvents_MouseDownEvent down = null;
            string seen = "";
            // MouseDown arrives as its own event args type carrying button, shift state and
            // coordinates.
            ctrl.MouseDownEvent += (s, e) => down = e;
            ctrl.ClickEvent += (s, e) => seen += "click ";
            ctrl.DoubleClickEvent += (s, e) => seen += "double ";
            ctrl.OnIncludedProjectOpened += (s, e) => seen += "opened";

            // The arguments are button, shift state, x and y, in the order the assert at the end
            // compares them.
            sink.MouseDown(2, true, 10, 20);
            sink.Click();
            sink.DoubleClick();
            sink.OnIncludedProjectOpened();

            Assert.Equal(new object[] { 2, true, 10, 20 }, new object[] { down.iButton, down.bShiftDown, down.iX, down.iY });
            Assert.Equal("click double opened", seen);
        }

        [Fact]
        public void WithoutAnAttachedControl_MembersThrowInvalidActiveXState()
        {
            var ctrl = new AxIpjProjectTreeCtrl();
            // The wrapper was never sited or given a handle, so both a method call and a property
            // set fail with the ActiveX state exception.
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => ctrl.CanClose());
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => ctrl.CtlContextMenu = true);
        }
    }
}
