using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace torneTec.Common.PropertyFrame
{
    /// <summary>
    /// Interface for configuration dialogs with property pages
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDialog
    {
        /// <summary>
        /// Gets or sets the title of the configuration dialog
        /// </summary>
        string Title
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the OLE objects that are configured by the configuration dialog
        /// </summary>
        object[] OleObjects
        {
            // The objects cross COM as a SAFEARRAY of IUnknown, so each element must be a COM
            // object rather than a plain value.
            [return: MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
            get;
            [param: MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
            set;
        }
        /// <summary>
        /// Gets or sets the CLSIDs of the OLE controls, which are used as property pages
        /// </summary>
        string[] OlePages
        {
            // Each string must be a CLSID that the Guid constructor accepts, or ShowDialog throws
            // before the dialog opens.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets whether the configuration dialog is resizable
        /// </summary>
        bool IsResizable
        {
            get;
            set;
        }
        /// <summary>
        /// Shows the configuration dialog
        /// </summary>
        void ShowDialog(IWin32Window? owner);
    }
}
