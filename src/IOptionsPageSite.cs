using System;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.Common.PropertyFrame
{
    /// <summary>
    /// An interface for accessing data and functionality of options pages.
    /// </summary>
    internal interface IOptionsPageSite : IDisposable
    {
        /// <summary>
        /// Gets the page title
        /// </summary>
        string Title
        {
            // The dialog list shows this value and sorts the pages by it.
            get;
        }

        /// <summary>
        /// Gets whether the page has changes
        /// </summary>
        bool IsModified
        {
            // Read when switching pages, on OK and to enable Apply; a true value makes the dialog
            // call Validate first.
            get;
        }

        /// <summary>
        /// The page should pre-process the message.
        /// </summary>
        /// <param name="msg"></param>
        bool PreProcessMessage(ref Message msg);

        /// <summary>
        /// The page should activate the first or last control.
        /// </summary>
        /// <param name="toFirst"> True, if the first control should be focused otherwise the last one is focused </param>
        bool TabInto(bool toFirst);

        /// <summary>
        /// Shows the page.
        /// </summary>
        void Show();

        /// <summary>
        /// Hides the page.
        /// </summary>
        void Hide();

        /// <summary>
        /// Moves the page to specific bounds.
        /// </summary>
        /// <param name="bounds"> New bounds of the page </param>
        void Move(Rectangle bounds);

        /// <summary>
        /// Validates the changes.
        /// </summary>
        bool Validate();

        /// <summary>
        /// Saves the changes.
        /// </summary>
        void SaveChanges();

        /// <summary>
        /// Opens the help for the page.
        /// </summary>
        void OpenHelp();
    }
}
