/*
 * Adapts a managed options page and its hosting control, either a WinForms control or an
 * ElementHost, to the page-site contract used by DialogForm. Show, Hide and Move act on the
 * control's visibility and bounds inside the page panel. Validation, saving and help are forwarded
 * to the page. Modification events reach the form only while the page reports changes. Clearing
 * Parent marks the site disposed, and all members then do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using torneTec.Common.OptionsPages;

namespace torneTec.Common.PropertyFrame
{
    /// <summary>
    /// An interface for accessing data and functionality of options pages.
    /// </summary>
    internal sealed class OptionsPageSite : IOptionsPageSite
    {
        #region Private Properties
        private DialogForm Parent { get; set; }
        private IOptionsPage Page { get; set; }
        private Control Control { get; set; }
        private bool IsDisposed => Parent == null;
        #endregion

        #region Creation
        internal OptionsPageSite(DialogForm parent, IOptionsPage page, Control control)
        {
            if (parent == null)
            {
                throw new ArgumentNullException();
            }

            if (page == null)
            {
                throw new ArgumentNullException();
            }

            if (control == null)
            {
                throw new ArgumentNullException();
            }

            Parent = parent;
            Page = page;
            Control = control;

            // This subscription is removed in Dispose.
            Page.ModifiedChanged += new EventHandler(Page_ModifiedChanged);
        }
        #endregion

        #region Events
        private void Page_ModifiedChanged(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                // Only a change to modified is forwarded. Otherwise the Apply button is refreshed
                // when the selection changes or Apply is clicked.
                if (IsModified)
                {
                    Parent.SetPageModified();
                }
            }
        }
        #endregion

        #region IOptionsPageSite
        public string Title
        {
            get
            {
                if (!IsDisposed)
                {
                    return Page.Title;
                }
                return string.Empty;
            }
        }

        public bool IsModified
        {
            get
            {
                return !IsDisposed && Page.IsModified;
            }
        }

        public bool PreProcessMessage(ref Message msg)
        {
            // Returning false leaves keys and Tab to the form's default dialog handling, unlike
            // the COM page view.
            return false;
        }

        public bool TabInto(bool toFirst)
        {
            return false;
        }

        public void Show()
        {
            if (!IsDisposed)
            {
                Control.Bounds = Parent.PageRect;
                Control.Visible = true;
                Control.TabIndex = 1;

                // Focus is taken only when it is not already inside the page, so the focused child
                // is kept.
                if (!Control.ContainsFocus)
                {
                    Control.Focus();
                }
            }
        }

        public void Hide()
        {
            if (!IsDisposed)
            {
                Control.Visible = false;
            }
        }

        public void Move(Rectangle bounds)
        {
            if (!IsDisposed)
            {
                Control.Bounds = bounds;
            }
        }

        public bool Validate()
        {
            // A disposed site counts as valid, so it never blocks page switching or closing.
            return IsDisposed || Page.Validate();
        }

        public void SaveChanges()
        {
            if (!IsDisposed)
            {
                Page.SaveChanges();
            }
        }

        public void OpenHelp()
        {
            if (!IsDisposed)
            {
                Page.ShowHelp();
            }
        }
        #endregion IOptionsPageSite

        #region IDisposable Members
        public void Dispose()
        {
            if (!IsDisposed)
            {
                // Clearing Parent first marks the site disposed, so later events and a second
                // Dispose do nothing.
                Parent = null;
                Page.ModifiedChanged -= new EventHandler(Page_ModifiedChanged);
                Page.OnClosing();
                Control.Dispose();
            }
        }
        #endregion IDisposable Members
    }
}
