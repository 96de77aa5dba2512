using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.PropertyFrame.Messages;
using torneTec.Common.PropertyFrame.Com;
using torneTec.Common.MessageHandler;
using torneTec.Common.Interop.Win32Native;

namespace torneTec.Common.PropertyFrame
{
    /// <summary>
    /// Ole Property Page
    /// </summary>
    internal class OlePropertyPage : IDisposable, IPropertyPageSite
	{
        /// <summary>
        /// Indicates whether the window was created.
        /// </summary>
        private bool IsWindowCreated
        {
            get;
            set;
        }

        /// <summary>
        /// COM property page interface
        /// </summary>
        private IPropertyPage olePage;

        /// <summary>
        /// Parent DialogForm parent
        /// </summary>
        private DialogForm parent;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="parent">Parent DialogForm</param>
        /// <param name="oleObjects">Objects to use on the page.</param>
        /// <param name="olePage">COM property page interface.</param>
		internal OlePropertyPage(DialogForm parent, object[] oleObjects, IPropertyPage olePage)
		{
            if( (parent == null) || (olePage == null) )
            {
                throw new ArgumentNullException();
            }

            this.IsWindowCreated = false;
            this.parent = parent;
            this.olePage = olePage;
            this.olePage.SetPageSite( this );

            // Set object's to page. Pages that do not support the objects' interface
            // report E_NOINTERFACE, which is ignored.
            try
            {
                try
                {
                    this.olePage.SetObjects((uint)oleObjects.Length, oleObjects);
                }
                catch ( COMException comEx )
                {
                    // SetObjects failures other than E_NOINTERFACE are rethrown, so a caller only ever
                    // receives a page that accepted the objects or reported that it does not support
                    // their interface.
                    if ( HResult.E_NOINTERFACE != comEx.ErrorCode)
                    {
                        throw;
                    }
                }
                PROPPAGEINFO info = new PROPPAGEINFO();
                // The page reads cb to learn the structure size, so it must be set before GetPageInfo
                // is called.
                info.cb = (uint)Marshal.SizeOf(info);
                try
                {
                    olePage.GetPageInfo(ref info);
                    this.Title = Marshal.PtrToStringUni(info.pszTitle);
                    this.PreferredSize = new Size(info.size.cx, info.size.cy);
                }
                finally
                {
                    // The page allocates the title, doc string and help file strings with the COM task
                    // allocator, and the caller owns them. All three are freed even when GetPageInfo
                    // or the title conversion throws, and even though only the title is used.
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
                // A page that fails here is released, as no caller holds this instance to dispose it.
                if (Marshal.IsComObject(this.olePage))
                {
                    Marshal.ReleaseComObject(this.olePage);
                }
                throw;
            }
		}

		/// <summary>
		/// Gets the title of the property page. 
		/// </summary>
		/// <remarks>The title is retrieved from the ole property page object.</remarks>
		public string Title
		{
            get;
            private set;
		}

		/// <summary>
		/// Gets the preferred size of the page
		/// </summary>
        /// <remarks>The size is retrieved from the ole property page object.</remarks>
        internal System.Drawing.Size PreferredSize
        {
            get;
            private set;
        }

        /// <summary>
        /// This information must be retrieved directly from the property page's <see cref="IPropertyPage"/> 
        /// implementation.
        /// </summary>
        internal bool IsModified
        {
            get
            {
                // IPropertyPage.IsPageDirty returns S_OK (0) for a dirty page and S_FALSE for a
                // clean one, so any nonzero result counts as unmodified. A disposed page is never
                // reported as modified.
                return !this.IsDisposed && (HResult.S_OK == this.olePage.IsPageDirty());
            }
        }

        /// <summary>
		/// Gets whether the property page has already been disposed.
		/// </summary>
        private bool IsDisposed
        {
            get
            {
                return (null == this.olePage);
            }
        }

        /// <summary>
		/// Release the control used to host the persistent property page.
		/// </summary>
        public void Dispose()
		{
            if (null != this.olePage)
            {
                // Deactivate must run while the COM reference is still held; after
                // ReleaseComObject the page can no longer be called.
                olePage.Deactivate();

                this.IsWindowCreated = false;

                Marshal.ReleaseComObject(this.olePage);
                // Clearing the field is what marks the instance as disposed, so repeated Dispose
                // calls and every later guarded call do nothing.
                this.olePage = null;
            }
		}

		/// <summary>
		/// Called when the status of the property page changes.
		/// </summary>
		/// <param name="flags">Flags that describe the change.</param>
		void IPropertyPageSite.OnStatusChange(uint flags)
		{
            // Only the DIRTY flag is checked, which marks the page as dirty. Other status bits
            // are ignored and never clear the parent's modified state.
            if (0 != (flags & PPM.DIRTY))
            {
                this.parent.SetPageModified();
            }
        }

		/// <summary> 
		/// Get the current LCID.
		/// </summary>
		/// <param name="localeID">Locale ID.</param>
        void IPropertyPageSite.GetLocaleID(out uint localeID)
		{
            // A zero locale ID is reported to every page.
            localeID = 0;
        }

		/// <summary>
		/// Get the container object for the property page. Not supported; reports E_NOTIMPL.
		/// </summary>
		/// <param name="container">The container object for the property page.</param>
        void IPropertyPageSite.GetPageContainer(out object container)
		{
			throw new COMException("The page container is not available.", HResult.E_NOTIMPL);
		}

		/// <summary> 
		/// Translate an MSG in the Message event before the message is dispatched.
		/// </summary>
		/// <param name="msg">Message</param>
		/// <returns>Must return S_OK if the site will process the message, otherwise S_FALSE.</returns>
        int IPropertyPageSite.TranslateAccelerator(ref User32.MSG msg)
        {
            // S_FALSE tells the page the site did not handle the message. S_OK means the site
            // consumed it.
            int returnValue = HResult.S_FALSE;
            if (((uint)WindowsMessages.KEYDOWN == msg.message)
                && ((int)Keys.Tab == msg.wParam.ToInt32()))
            {
                // Handle tab outside...
                Keys modifierKeys = Control.ModifierKeys;
                // Control+Tab and Alt+Tab go back to the page unhandled; only plain Tab and
                // Shift+Tab move focus through the dialog. The argument is true for forward
                // tabbing, meaning no Shift.
                if (0 == (modifierKeys & (Keys.Control | Keys.Alt)))
                {
                    // Tab or shift+tab on OWN PAGE. Forward not to OlePage
                    parent.HandlePageTab(0 == (int)(modifierKeys & Keys.Shift));
                    returnValue = HResult.S_OK;
                }
            }
            return returnValue;
        }

		/// <summary> 
		/// Create the property page window and show it.
		/// </summary>
        internal void Show()
		{
            // The window is created lazily on the first Show. Show is skipped while the parent has
            // no handle, because CreateWindow reports false then.
            if (!this.IsDisposed && this.CreateWindow())
            {
                this.olePage.Show(1u);
            }
        }

		/// <summary> 
		/// Hide the property page window.
		/// </summary>
        internal void Hide()
        {
            if (!this.IsDisposed)
            {
                this.olePage.Show(0u);
            }
        }

		/// <summary>
		/// Save modified property page data. This is called when the user 
		/// presses OK and the page data must be saved.
		/// </summary>
		/// <returns>True if applying was success.</returns>
        internal bool Apply()
        {
            bool success = true;
            if (!this.IsDisposed && this.IsModified)
            {
                int hResult = this.olePage.Apply();
                // Both S_OK and S_FALSE count as success; any other HRESULT makes Apply report
                // failure. An unmodified or disposed page always reports success without calling
                // the page.
                success = (hResult == HResult.S_OK) || (HResult.S_FALSE == hResult);
            }
            return success;
        }

		/// <summary>
		/// This method, when implemented by the derived class, processes Windows messages 
		/// that might be specific to the property page. In particular, TranslateAccelerator 
		/// is called for page-specific messages to give the page a chance to implement page-
		/// specific keyboard shortcuts.
		/// </summary>
		/// <param name="msg">Message.</param>
		/// <returns>True if message was handled.</returns>
        internal bool PreProcessMessage(ref Message msg)
        {
            bool isMessageHandled = false;
            // Only keyboard messages are passed to the page, from WM_KEYDOWN (0x0100) through
            // WM_KEYLAST (0x0108), so mouse and other messages never reach its
            // TranslateAccelerator.
            if( !IsDisposed && 
                msg.Msg >= 0x0100 && 
                msg.Msg <= 0x0108 )
            {
                User32.MSG ouMsg = new User32.MSG();
                ouMsg.message = (uint)msg.Msg;
                ouMsg.hwnd = msg.HWnd;
                ouMsg.lParam = msg.LParam;
                ouMsg.wParam = msg.WParam;
                // The page's TranslateAccelerator returns S_OK when it used the message.
                isMessageHandled = (HResult.S_OK == olePage.TranslateAccelerator(ref ouMsg));
            }
            return isMessageHandled;
        }

		/// <summary>
		/// Display application help associated with page. 
		/// </summary>
        internal void OpenHelp()
        {
            if( !IsDisposed )
                try
                {
                    // find the property page help file in the default file directory
                    olePage.Help(String.Empty);
                }
                catch ( COMException cex )
                {
                    // Only E_NOTIMPL is turned into a user message naming the page title; every
                    // other COM error is rethrown to the caller.
                    if ( cex.ErrorCode == HResult.E_NOTIMPL )
                    {
                        parent.MessageHandler.SubmitMessage( new CannotOpenHelp( Title ), null );
                    }
                    else
                    {
                        throw;
                    }
                }
        }

		/// <summary>
		/// Create the dialog.
        /// </summary>
        private bool CreateWindow()
		{
            // Activate is called at most once per instance. IsWindowCreated is reset only by
            // Dispose, so later Show calls reuse the existing window.
            if( !this.IsWindowCreated &&
                !this.IsDisposed &&
                this.parent.Handle != IntPtr.Zero)
            {
                // The page window is placed at the parent's page rectangle as it is at activation
                // time; later changes to that rectangle do not move it.
                Rectangle pageBounds = this.parent.PageRect;
                RECT rt = new RECT();

                rt.top = pageBounds.Top;
                rt.bottom = pageBounds.Bottom;
                rt.left = pageBounds.Left;
                rt.right = pageBounds.Right;

                // Create the property page window and show it.
                this.olePage.Activate(this.parent.Handle, ref rt, false);

                this.IsWindowCreated = true;
            }
            return this.IsWindowCreated;
        }
	}
}
