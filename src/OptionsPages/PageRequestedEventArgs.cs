using System;
using System.Collections.Generic;

namespace torneTec.Common.OptionsPages
{
    /// <summary>
    /// Arguments of the PageRequested event
    /// </summary>
    public class PageRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the requested pages: each an options page and its view (a Control or a UIElement)
        /// </summary>
        public IList<Tuple<IOptionsPage, object>> Pages { get; } = new List<Tuple<IOptionsPage, object>>();
    }
}
