/*
 * Builds a small demo of the options dialog. Two text-box pages are supplied through the
 * PageRequested event of an OptionsPageRequest, and then a Dialog is shown modally. Each TextPage
 * keeps its last saved text apart from what the text box holds. It raises ModifiedChanged only
 * when its modified state flips, and it reports validation, saving and help requests on the
 * console.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using torneTec.Common.OptionsPages;
using torneTec.Common.PropertyFrame;

namespace Example
{
    /// <summary>
    /// An options page whose view is a text box
    /// </summary>
    internal sealed class TextPage : IOptionsPage
    {
        /// <summary>
        /// The live, edited value; the Text property holds the value as of construction or the last
        /// SaveChanges.
        /// </summary>
        private readonly TextBox textBox;
        /// <summary>
        /// True once the text box changed after construction or the last SaveChanges.
        /// </summary>
        private bool isModified;

        public TextPage(string title, string text)
        {
            Title = title;
            Text = text;
            // The initial text is set before the TextChanged handler is attached, so filling the
            // box does not mark a new page as modified.
            textBox = new TextBox { Text = text, Multiline = true, MinimumSize = new Size(320, 200) };
            textBox.TextChanged += (sender, e) => SetModified(true);
        }

        public Control View => textBox;
        public string Text { get; private set; }

        public string Title { get; }
        public bool IsModified => isModified;
        public event EventHandler ModifiedChanged;

        public bool Validate()
        {
            // An empty box fails validation, and the page keeps its unsaved state.
            if (textBox.Text.Length == 0)
            {
                Console.WriteLine("{0}: the text must not be empty", Title);
                return false;
            }
            return true;
        }

        public void SaveChanges()
        {
            Text = textBox.Text;
            Console.WriteLine("{0}: {1}", Title, Text);
            // Clears the flag and raises ModifiedChanged only if the page was modified, so saving
            // an unedited page raises nothing.
            SetModified(false);
        }

        public void ShowHelp()
        {
            Console.WriteLine("{0}: help was asked for", Title);
        }

        public void OnClosing()
        {
        }

        private void SetModified(bool value)
        {
            // Each keystroke calls this, but only the first one after a save changes the flag and
            // raises the event.
            if (isModified != value)
            {
                isModified = value;
                ModifiedChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    internal static class Program
    {
        /// <summary>
        /// Windows Forms dialogs and COM user interface need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            OptionsPageRequest request = new OptionsPageRequest();
            request.PageRequested += (sender, e) =>
            {
                // The handler builds new TextPage instances each time it runs, so every raise of
                // the event gets its own pages and views.
                foreach (TextPage page in new[] { new TextPage("User", Environment.UserName), new TextPage("Greeting", "Hello") })
                {
                    // Each page is paired with its view, here a WinForms Control.
                    e.Pages.Add(Tuple.Create<IOptionsPage, object>(page, page.View));
                }
            };

            // The empty OlePages and OleObjects arrays mean the dialog shows only the managed
            // pages.
            IDialog dialog = new Dialog
            {
                Title = "Example settings",
                IsResizable = true,
                OlePages = new string[0],
                OleObjects = new object[0]
            };
            dialog.ShowDialog(null);
        }
    }
}
