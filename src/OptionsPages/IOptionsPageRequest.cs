using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.OptionsPages
{
    /// <summary>
    /// Interface to request the options pages of the configuration dialog
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOptionsPageRequest
    {
        /// <summary>
        /// Raised when the dialog is created; handlers add their pages to the event arguments.
        /// </summary>
        event EventHandler<PageRequestedEventArgs> PageRequested;
    }
}
