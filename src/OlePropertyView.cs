/*
 * Wraps a COM property page so DialogForm can treat it like any other page, and serves as that
 * page's site for status and keyboard callbacks. The constructor registers the site, passes the
 * configured objects and reads the title and preferred size. The page window is created on the
 * first Show, using the form as parent and the panel bounds. Validate commits edits by calling
 * Apply. Dispose deactivates and releases the page. A null olePage marks the view as disposed, and
 * the page-calling members check it first.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Interop;

using torneTec.Common.Interop.Win32Native;
using torneTec.Common.PropertyFrame.Com;

using Drawing = System.Drawing;

namespace torneTec.Common.PropertyFrame
{
    /// <summary>
    /// A view for an OLE property page
    /// </summary>
    internal sealed class OlePropertyView : IOptionsPageSite, IPropertyPageSite
    {
        #region Private Members
        /// <summary>
        /// Only window messages in this keyboard range are offered to the page's
        /// TranslateAccelerator.
        /// </summary>
        private const int WM_KEYFIRST = 0x0100;
        private const int WM_KEYLAST = 0x0108;
        private bool IsWindowCreated { get; set; }
        /// <summary>
        /// The page counts as dirty only when IsPageDirty returns S_OK. S_FALSE or any other code
        /// means clean, and a disposed view is never modified.
        /// </summary>
        private bool IsModified => !IsDisposed && olePage.IsPageDirty() == HResult.S_OK;
        private IPropertyPage olePage;
        private DialogForm parent;
        private string title = string.Empty;

        #endregion

        #region Creation
        /// <summary>
        /// Takes ownership of olePage: Dispose deactivates and releases it, and a constructor that
        /// throws releases it, so the caller must not release it separately.
        /// </summary>
        internal OlePropertyView(DialogForm parent, object[] oleObjects, IPropertyPage olePage)
        {
            if (parent == null || olePage == null)
            {
                throw new ArgumentNullException();
            }

            IsWindowCreated = false;
            this.parent = parent;
            this.olePage = olePage;
            // Registering this view as the site lets the page report dirty changes through
            // OnStatusChange.
            this.olePage.SetPageSite(this);

            try
            {
                try
                {
                    this.olePage.SetObjects((uint)oleObjects.Length, oleObjects);
                }
                catch (COMException com)
                {
                    // A page that rejects the objects with E_NOINTERFACE is still created. Any
                    // other COM error goes to the outer catch, which releases the page.
                    if (com.ErrorCode != HResult.E_NOINTERFACE)
                    {
                        throw;
                    }
                }

                PROPPAGEINFO info = default(PROPPAGEINFO);
                // cb must hold the structure size before GetPageInfo fills it.
                info.cb = (uint)Marshal.SizeOf(info);

                try
                {
                    this.olePage.GetPageInfo(ref info);
                    // The title is converted before the finally block frees the page-allocated
                    // string.
                    title = Marshal.PtrToStringUni(info.pszTitle);
                    PreferredSize = new Size(info.size.cx, info.size.cy);
                }
                finally
                {
                    // The page allocates these strings with CoTaskMem. They are freed even when
                    // GetPageInfo or the conversion throws.
                    if (info.pszTitle != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(info.pszTitle);
                    }
                    if (info.pszDocString != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(info.pszDocString);
                    }
                    if (info.pszHelpFile != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(info.pszHelpFile);
                    }
                }
            }
            catch
            {
                // Ownership is taken only when the view is created: on failure the page is released
                // here, as the caller does not release it.
                if (Marshal.IsComObject(olePage))
                {
                    // The page is released and the exception rethrown. DialogForm catches only
                    // COMException and reports the failed page.
                    Marshal.ReleaseComObject(olePage);
                }
                throw;
            }
        }
        #endregion

        #region Internal Members
        /// <summary>
        /// Set once from the page's reported size. DialogForm uses the largest preferred size to
        /// enlarge the dialog.
        /// </summary>
        internal Size PreferredSize
        {
            get;
            private set;
        }
        #endregion

        #region IOptionsPageSite Members
        string IOptionsPageSite.Title
        {
            get
            {
                return title;
            }
        }

        bool IOptionsPageSite.IsModified
        {
            get
            {
                return IsModified;
            }
        }

        void IOptionsPageSite.Show()
        {
            if (!IsDisposed)
            {
                // CreateWindow returns false if the form has no handle. In that case nothing is
                // moved or shown.
                if (CreateWindow())
                {
                    // PageRect is the panel's bounds in form coordinates, copied edge by edge. For
                    // example, a panel at (150,10) sized 400x300 gives left 150, top 10, right 550
                    // and bottom 310.
                    Drawing.Rectangle rect = parent.PageRect;
                    RECT ri;
                    ri.top = rect.Top;
                    ri.bottom = rect.Bottom;
                    ri.right = rect.Right;
                    ri.left = rect.Left;

                    olePage.Move(ref ri);
                    // 1 and 0 are passed as the show and hide flags.
                    olePage.Show(1);
                }
            }
        }

        void IOptionsPageSite.Hide()
        {
            if (!IsDisposed)
            {
                olePage.Show(0);
            }
        }

        void IOptionsPageSite.Move(Drawing.Rectangle bounds)
        {
            if (!IsDisposed)
            {
                RECT ri;
                ri.top = bounds.Top;
                ri.bottom = bounds.Bottom;
                ri.right = bounds.Right;
                ri.left = bounds.Left;
                olePage.Move(ref ri);
            }
        }

        bool IOptionsPageSite.Validate()
        {
            bool isValid = true;
            if (!IsDisposed && IsModified)
            {
                // Apply commits the page's edits. S_OK and S_FALSE count as valid. Any other code
                // fails validation, which keeps the page selected or cancels closing the dialog.
                // An unmodified page returns true without calling Apply.
                int error = olePage.Apply();
                isValid = (error == HResult.S_OK || HResult.S_FALSE == error);
            }

            return isValid;
        }

        void IOptionsPageSite.SaveChanges()
        {
            // Page data was already applied in Validate()
        }

        bool IOptionsPageSite.PreProcessMessage(ref Message msg)
        {
            bool msgProcessed = false;
            if (!IsDisposed && msg.Msg >= WM_KEYFIRST && msg.Msg <= WM_KEYLAST)
            {
                User32.MSG message = default(User32.MSG);
                message.message = (uint)msg.Msg;
                message.hwnd = msg.HWnd;
                message.lParam = msg.LParam;
                message.wParam = msg.WParam;
                
                // S_OK means the page consumed the key. Any other result lets the form process it.
                int error = olePage.TranslateAccelerator(ref message);
                msgProcessed = (error == HResult.S_OK);
            }

            return msgProcessed;
        }

        /// <summary>
        /// toFirst is ignored, and the call reports handled even if Show did nothing, so the form
        /// skips its default Tab handling.
        /// </summary>
        bool IOptionsPageSite.TabInto(bool toFirst)
        {
            ((IOptionsPageSite)this).Show();
            return true;
        }

        void IOptionsPageSite.OpenHelp()
        {
            if (!IsDisposed)
            {
                try
                {
                    olePage.Help(String.Empty);
                }
                catch (COMException com)
                {
                    // Only E_NOTIMPL is shown to the user as a help message. Other COM errors
                    // propagate.
                    if (com.ErrorCode == HResult.E_NOTIMPL)
                    {
                        parent.MessageHandler.SubmitMessage(new Messages.CannotOpenHelp(title), null);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }
        #endregion

        #region IDisposable Members
        private bool IsDisposed => olePage == null;
        public void Dispose()
        {
            if (olePage != null)
            {
                // Deactivate runs before release, and IsWindowCreated is reset. Because olePage
                // becomes null, a second Dispose does nothing.
                olePage.Deactivate();

                IsWindowCreated = false;

                Marshal.ReleaseComObject(olePage);
                olePage = null;
            }
        }
        #endregion

        #region IPropertyPageSite Members
        void IPropertyPageSite.OnStatusChange(uint flags)
        {
            // A dirty notification makes the form recompute whether the Apply button is enabled.
            if ((flags & PPM.DIRTY) != 0)
            {
                parent.SetPageModified();
            }
        }

        void IPropertyPageSite.GetLocaleID(out uint localeID)
        {
            localeID = 0;
        }

        void IPropertyPageSite.GetPageContainer(out object container)
        {
            // No page container is offered, so the page receives E_NOTIMPL.
            throw new COMException(null, HResult.E_NOTIMPL);
        }

        int IPropertyPageSite.TranslateAccelerator(ref User32.MSG msg)
        {
            int hr = HResult.S_FALSE;
            // Tab pressed without Ctrl or Alt leaves the page. Plain Tab focuses the OK button,
            // and Shift+Tab focuses the page list. The page receives S_OK for this and S_FALSE for
            // every other message.
            if (msg.message == User32.WM.KEYDOWN && msg.wParam.ToInt32() == User32.VirtualKey.TAB)
            {
                Keys modKeys = Control.ModifierKeys;
                if ((modKeys & (Keys.Control | Keys.Alt)) == 0)
                {
                    parent.HandlePageTab((modKeys & Keys.Shift) == 0);
                    hr = HResult.S_OK;
                }
            }

            return hr;
        }
        #endregion
        #region Private Methods
        private bool CreateWindow()
        {
            if (!IsWindowCreated && !IsDisposed)
            {
                // Reading Handle makes WinForms create the form's window if it does not exist yet.
                IntPtr hwnd = parent.Handle;
                if (hwnd != IntPtr.Zero)
                {
                    Drawing.Rectangle rect = parent.PageRect;
                    RECT ri;
                    ri.top = rect.Top;
                    ri.bottom = rect.Bottom;
                    ri.left = rect.Left;
                    ri.right = rect.Right;

                    // Activated as non-modal inside the form, at the panel's bounds. This runs
                    // only once until Dispose.
                    olePage.Activate(hwnd, ref ri, false);
                    IsWindowCreated = true;
                }
            }
            return IsWindowCreated;
        }
        #endregion
    }
}
