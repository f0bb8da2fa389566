/*
 * Tests the project-list wrapper without a real control behind it. Vetoable events pass a bool by
 * ref, and a handler's pVeto must come back out through that ref. Plain events must reach the
 * wrapper's matching events. Calling a member of a wrapper with no control attached must throw.
 */
using System;
using System.Windows.Forms;
using AxIPJPROJECTLISTLib;
using Xunit;

namespace SmallLibs.Tests
{
    // The list wrapper's events come from the control through its multicaster; the test plays the control.
    public class P005_AxIpjProjectListTests
    {
        [Fact]
        public void VetoableEvents_HandlerVetoGoesBackToTheControl_SenderIsTheWrapper()
        {
            var ctrl = new AxIpjProjectListCtrl();
            IPJPROJECTLISTLib._IIpjProjectListCtrlEvents sink = new AxIpjProjectListCtrlEventMulticaster(ctrl);
            string seen = "";
            // Only this handler checks the sender, which must be the wrapper itself, not the
            // multicaster.
            ctrl.OnOpen += (s, e) => { Assert.Same(ctrl, s); seen += "open "; e.pVeto = true; };
            ctrl.OnNew += (s, e) => { seen += "new "; e.pVeto = true; };
            ctrl.OnDelete += (s, e) => { seen += "delete "; e.pVeto = true; };
            ctrl.OnSelChange += (s, e) => { seen += "selchange "; e.pVeto = true; };
            ctrl.OnProjNew += (s, e) => { seen += "projnew"; e.pVeto = true; };

            // Each flag starts false and goes in by ref, so true afterwards proves that handler's
            // veto reached the caller.
            bool open = false, @new = false, delete = false, selChange = false, projNew = false;
            sink.OnOpen(ref open);
            sink.OnNew(ref @new);
            sink.OnDelete(ref delete);
            sink.OnSelChange(ref selChange);
            sink.OnProjNew(ref projNew);

            Assert.Equal("open new delete selchange projnew", seen);
            Assert.True(open && @new && delete && selChange && projNew);
        }

        [Fact]
        public void PlainEvents_ReachTheirOwnWrapperEvents()
        {
            var ctrl = new AxIpjProjectListCtrl();
            IPJPROJECTLISTLib._IIpjProjectListCtrlEvents sink = new AxIpjProjectListCtrlEventMulticaster(ctrl);
            _IIpjProjectListCtrlEvents_MouseDownEvent down = null;
            string seen = "";
            ctrl.MouseDownEvent += (s, e) => down = e;
            ctrl.OnRename += (s, e) => seen += "rename ";
            ctrl.OnSelChanged += (s, e) => seen += "selchanged ";
            ctrl.ClickEvent += (s, e) => seen += "click ";
            ctrl.DoubleClickEvent += (s, e) => seen += "double";

            sink.MouseDown(1, false, 3, 4);
            sink.OnRename();
            sink.OnSelChanged();
            sink.Click();
            sink.DoubleClick();

            // Putting the values in object arrays lets one comparison check the button, shift
            // state and both coordinates.
            Assert.Equal(new object[] { 1, false, 3, 4 }, new object[] { down.iButton, down.bShiftDown, down.iX, down.iY });
            Assert.Equal("rename selchanged click double", seen);
        }

        [Fact]
        public void WithoutAnAttachedControl_MembersThrowInvalidActiveXState()
        {
            var ctrl = new AxIpjProjectListCtrl();
            // A wrapper that was never given a control has nothing to forward to, so both a method
            // call and Refresh must throw.
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => ctrl.Open("/projects", "a.ipj"));
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => ctrl.Refresh());
        }
    }
}
