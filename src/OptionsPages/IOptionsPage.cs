using System;

namespace torneTec.Common.OptionsPages
{
    /// <summary>
    /// An options page which is shown by the configuration dialog
    /// </summary>
    public interface IOptionsPage
    {
        /// <summary>
        /// Gets the page title
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets whether the page has changes
        /// </summary>
        bool IsModified { get; }

        /// <summary>
        /// Raised when IsModified changes
        /// </summary>
        event EventHandler ModifiedChanged;

        /// <summary>
        /// Validates the changes.
        /// </summary>
        bool Validate();

        /// <summary>
        /// Saves the changes.
        /// </summary>
        void SaveChanges();

        /// <summary>
        /// Shows the help for the page.
        /// </summary>
        void ShowHelp();

        /// <summary>
        /// Called when the dialog closes.
        /// </summary>
        void OnClosing();
    }
}
