using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using torneTec.Common.Interop.Win32Native;
using torneTec.Common.PropertyFrame.Com;

using Xunit;

using static torneTec.Common.PropertyFrame.Tests.DialogDriver;

namespace torneTec.Common.PropertyFrame.Tests
{
    /// <summary>
    /// A managed property page in place of an OLE one, which needs COM
    /// </summary>
    internal sealed class ManagedPropertyPage : IPropertyPage
    {
        /// <summary>
        /// A nonzero value makes SetObjects throw a COMException carrying that HRESULT.
        /// </summary>
        public int SetObjectsError { get; set; }
        /// <summary>
        /// S_FALSE means the page is clean; a test sets S_OK to make it dirty.
        /// </summary>
        public int DirtyResult { get; set; } = HResult.S_FALSE;
        public int ApplyResult { get; set; } = HResult.S_OK;
        public int HelpError { get; set; }
        /// <summary>
        /// S_FALSE reports the message as not handled.
        /// </summary>
        public int AcceleratorResult { get; set; } = HResult.S_FALSE;
        public List<string> Calls { get; } = new List<string>();

        public void SetPageSite(IPropertyPageSite pPageSite) { }
        public void Activate(IntPtr hWndParent, ref RECT pRect, bool bModal) { }
        public void Deactivate() { }
        public void Show(uint nCmdShow) { }
        public void Move(ref RECT pRect) { }
        public int IsPageDirty() => DirtyResult;

        public void GetPageInfo(ref PROPPAGEINFO pPageInfo)
        {
            // The title is allocated with the COM task allocator, as PROPPAGEINFO strings are.
            pPageInfo.pszTitle = Marshal.StringToCoTaskMemUni("Colors");
            pPageInfo.size.cx = 200;
            pPageInfo.size.cy = 120;
        }

        public void SetObjects(uint cObjects, object[] ppUnk)
        {
            if (SetObjectsError != 0)
            {
                throw new COMException(null, SetObjectsError);
            }
        }

        public int Apply()
        {
            Calls.Add("Apply");
            return ApplyResult;
        }

        public void Help(string pszHelpDir)
        {
            if (HelpError != 0)
            {
                throw new COMException(null, HelpError);
            }
        }

        public int TranslateAccelerator(ref User32.MSG pMsg)
        {
            // Records the message in hex, so KEYDOWN appears as "100".
            Calls.Add("TranslateAccelerator " + pMsg.message.ToString("X"));
            return AcceleratorResult;
        }
    }

    public class OlePropertyViewTests : IDisposable
    {
        /// <summary>
        /// The unchecked cast keeps the HRESULT bits, which exceed int.MaxValue.
        /// </summary>
        private const int E_FAIL = unchecked((int)0x80004005);
        private readonly DialogForm form;
        private readonly ManagedPropertyPage page = new ManagedPropertyPage();

        public OlePropertyViewTests()
        {
            new OptionsPageRequest();
            form = new DialogForm("Settings", new object[0], new Guid[0], false);
        }

        public void Dispose() => form.Dispose();

        private IOptionsPageSite CreateView() => new OlePropertyView(form, new object[0], page);

        [Fact]
        public void PageInfoGivesTitleAndSizeAndOnlyNoInterfaceIsTolerated()
        {
            // E_NOINTERFACE from SetObjects still yields a usable view, but E_FAIL makes
            // construction throw.
            page.SetObjectsError = HResult.E_NOINTERFACE;
            OlePropertyView view = new OlePropertyView(form, new object[0], page);
            Assert.Equal("Colors", ((IOptionsPageSite)view).Title);
            Assert.Equal(new Size(200, 120), view.PreferredSize);

            page.SetObjectsError = E_FAIL;
            Assert.Throws<COMException>(() => CreateView());
        }

        [Fact]
        public void ModifiedFollowsIsPageDirtyAndValidateAppliesOnlyModifiedPages()
        {
            IOptionsPageSite view = CreateView();
            // While the page is clean, Validate succeeds without calling Apply.
            Assert.False(view.IsModified);
            Assert.True(view.Validate());
            Assert.Empty(page.Calls);

            page.DirtyResult = HResult.S_OK;
            Assert.True(view.IsModified);
            Assert.True(view.Validate());
            // An Apply result of S_FALSE still passes; only the failing HRESULT makes Validate
            // return false. Each of the three validations of the dirty page calls Apply once.
            page.ApplyResult = HResult.S_FALSE;
            Assert.True(view.Validate());
            page.ApplyResult = E_FAIL;
            Assert.False(view.Validate());
            Assert.Equal(new[] { "Apply", "Apply", "Apply" }, page.Calls);
        }

        [Fact]
        public void TabLeavesThePageAndOnlyKeyboardMessagesReachIt()
        {
            IOptionsPageSite view = CreateView();
            // The form is shown and its messages are pumped so that focus can move to a real
            // control.
            form.Show();
            Application.DoEvents();

            User32.MSG tab = new User32.MSG { message = User32.WM.KEYDOWN, wParam = (IntPtr)User32.VirtualKey.TAB };
            // Tab is reported as handled, and focus moves out of the page to the OK button. Other
            // keys come back as S_FALSE.
            Assert.Equal(HResult.S_OK, ((IPropertyPageSite)view).TranslateAccelerator(ref tab));
            Assert.True(Get<Button>(form, "okButton").Focused);
            User32.MSG key = new User32.MSG { message = User32.WM.KEYDOWN, wParam = (IntPtr)Keys.A };
            Assert.Equal(HResult.S_FALSE, ((IPropertyPageSite)view).TranslateAccelerator(ref key));

            // 0x0100 and 0x0108 are the ends of the range the test expects to be forwarded to the
            // page; 0x0200 lies outside it.
            Message first = Message.Create(IntPtr.Zero, 0x0100, IntPtr.Zero, IntPtr.Zero);
            Message last = Message.Create(IntPtr.Zero, 0x0108, IntPtr.Zero, IntPtr.Zero);
            Message mouse = Message.Create(IntPtr.Zero, 0x0200, IntPtr.Zero, IntPtr.Zero);
            // The first message reaches the page, but the page's S_FALSE leaves it unhandled. The
            // mouse message never reaches the page.
            Assert.False(view.PreProcessMessage(ref first));
            Assert.False(view.PreProcessMessage(ref mouse));
            page.AcceleratorResult = HResult.S_OK;
            Assert.True(view.PreProcessMessage(ref last));
            Assert.Equal(new[] { "TranslateAccelerator 100", "TranslateAccelerator 108" }, page.Calls);
        }

        [Fact]
        public void HelpNotImplementedIsReportedAndOtherErrorsAreThrown()
        {
            IOptionsPageSite view = CreateView();
            page.HelpError = HResult.E_NOTIMPL;
            string[] message = null;
            // E_NOTIMPL from Help is shown as message 45.1.3 with the page title and an OK button.
            // OlePropertyPage reports it the same way.
            Drive(view.OpenHelp, messageBox => message = Answer(messageBox));
            Assert.Equal(new[] { "UserManager", "45.1.3" + Environment.NewLine + "Colors", "OK" }, message);
            message = null;
            Drive(new OlePropertyPage(form, new object[0], page).OpenHelp, messageBox => message = Answer(messageBox));
            Assert.Equal(new[] { "UserManager", "45.1.3" + Environment.NewLine + "Colors", "OK" }, message);

            page.HelpError = E_FAIL;
            // Any other Help error propagates, and no message box opens.
            Assert.Throws<COMException>(() => view.OpenHelp());
        }
    }
}
