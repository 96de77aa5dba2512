using System;
using System.Runtime.InteropServices;

using torneTec.Common.OptionsPages;

namespace torneTec.Common.PropertyFrame
{
    /// <summary>
    /// Class to request an option dialog
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IOptionsPageRequest))]
    public class OptionsPageRequest : IOptionsPageRequest
    {
        #region Singleton members
        /// <summary>
        /// Only the most recently constructed instance is kept; each new construction replaces it.
        /// </summary>
        private static OptionsPageRequest instance;
        #endregion

        #region Singleton methods
        /// <summary>
        /// THe singleton instance
        /// </summary>
        internal static OptionsPageRequest Instance
        {
            // Null until an OptionsPageRequest has been created, in which case the dialog shows no
            // options pages.
            get { return instance; }
        }
        #endregion

        #region Public methods
        /// <inheritdoc />
        public event EventHandler<PageRequestedEventArgs> PageRequested;
        #endregion

        #region Internal methods
        /// <summary>
        /// Handlers fill args.Pages synchronously; the dialog reads the pages right after this
        /// returns.
        /// </summary>
        internal void OnPageRequested(PageRequestedEventArgs args)
        {
            PageRequested?.Invoke(this, args);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor (for instanciation of the class object without parameters). 
        /// For COM support constructor needs to be explicitly defined, for usage with torneTec.NET default constructor usage will do.
        /// </summary>
        public OptionsPageRequest()
        {
            // Store triggered instance. Should be one and only if used correctly
            instance = this;
        }
        #endregion

    }
}
