using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.PropertyFrame
{
    /// <summary>
    /// A COM creatable object for a simple configuration dialog with property pages
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IDialog))]
    public class Dialog : IDialog
    {
        #region Creation
        /// <summary>
        /// Initializes a new instance of the <see cref="Dialog"/> class
        /// </summary>
        public Dialog()
        {
            // Both arrays start null, so a caller must set OlePages before ShowDialog; its Length
            // is read there without a null check.
            OleObjects = null;
            OlePages = null;

            // Title starts empty rather than null so the form caption is never null when the
            // caller leaves it unset.
            Title = String.Empty;
            IsResizable = false;
        }
        #endregion

        #region Public Members
        /// <summary>
        /// Gets or sets the title of the configuration dialog
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Gets or sets the OLE objects that are configured by the configuration dialog
        /// </summary>
        public object[] OleObjects { get; set; }
        /// <summary>
        /// Gets or sets the CLSIDs of the OLE controls, which are used as property pages
        /// </summary>
        public string[] OlePages { get; set; }
        /// <summary>
        /// Gets or sets whether the configuration dialog is resizable
        /// </summary>
        public bool IsResizable { get; set; }
        #endregion

#nullable enable
        #region IDialog Members
        /// <summary>
        /// Shows the configuration dialog
        /// </summary>
        /// <param name="owner"> Parent window of the dialog </param>
        public void ShowDialog(System.Windows.Forms.IWin32Window? owner)
        {
            // Each entry must be a string that the Guid constructor accepts; a malformed CLSID
            // throws here, before any form is created.
            Guid[] guids = new Guid[OlePages.Length];
            for (int i = 0; i < OlePages.Length; i++)
            {
                guids[i] = new Guid(OlePages[i]);
            }

            // Disposing the form also disposes every page site, which releases the COM property
            // pages once the dialog closes.
            using (DialogForm form = new DialogForm(Title, OleObjects, guids, IsResizable))
            {
                form.ShowDialog(owner);
            }
        }
        #endregion
#nullable restore
    }
}
