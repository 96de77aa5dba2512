/*
 * Test support for the dialog tests. TestPage records each call the dialog makes on it.
 * DialogDriver runs a modal dialog through a callback while a 50 ms WinForms timer drives steps
 * against the topmost open form from inside the modal loop. A failing step is stored and its form
 * cancelled, and the exception is rethrown after the callback returns. Tests run one at a time,
 * because Drive reads the process-wide Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

using torneTec.Common.OptionsPages;

using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.Common.PropertyFrame.Tests
{
    /// <summary>
    /// An options page that records what the dialog asks of it
    /// </summary>
    internal sealed class TestPage : IOptionsPage
    {
        public TestPage(string title)
        {
            Title = title;
            // This default view can be replaced through View, so that a test can offer a page
            // whose view is null or of an unsupported type.
            View = new TextBox { Multiline = true, MinimumSize = new System.Drawing.Size(200, 100) };
        }

        public object View { get; set; }
        public bool IsValid { get; set; } = true;
        public List<string> Calls { get; } = new List<string>();

        public string Title { get; }
        public bool IsModified { get; private set; }
        public event EventHandler ModifiedChanged;

        /// <summary>
        /// Raises ModifiedChanged on every call, even when the page is already modified.
        /// </summary>
        public void Modify()
        {
            IsModified = true;
            ModifiedChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool Validate()
        {
            Calls.Add("Validate");
            return IsValid;
        }

        public void SaveChanges()
        {
            Calls.Add("SaveChanges");
            // Records the call and clears IsModified without raising ModifiedChanged.
            IsModified = false;
        }

        public void ShowHelp() => Calls.Add("ShowHelp");
        public void OnClosing() => Calls.Add("OnClosing");
    }

    /// <summary>
    /// Opens a modal window as a caller does and drives it from a WinForms timer: each tick runs the
    /// next step on the topmost open form.
    /// </summary>
    internal static class DialogDriver
    {
        /// <summary>
        /// The handler adds the same page objects, in the order given, each time the event is
        /// raised. The returned Dialog has no OLE pages.
        /// </summary>
        internal static Dialog Offer(params TestPage[] pages)
        {
            new OptionsPageRequest().PageRequested += (sender, e) =>
            {
                foreach (TestPage page in pages)
                {
                    e.Pages.Add(Tuple.Create<IOptionsPage, object>(page, page.View));
                }
            };
            return new Dialog { Title = "Settings", OlePages = new string[0], OleObjects = new object[0] };
        }

        internal static void Drive(Action open, params Action<Form>[] steps)
        {
            Exception failure = null;
            Form shown = null;
            // next indexes the next step. idleTicks counts ticks after every step has run or one
            // has failed.
            int next = 0, idleTicks = 0;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // A form is driven from the tick after the one that first sees it, once it is
                    // fully shown.
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
                    // When the top form changes, the tick only records it. For example, when a
                    // message box opens over the dialog, the next step runs against the box one
                    // tick later.
                    if (top == null || top != shown)
                    {
                        shown = top;
                        return;
                    }
                    if (failure != null || next == steps.Length)
                    {
                        // After the steps run out, the driver waits up to 40 ticks, about 2
                        // seconds, for the form to close. Then it cancels the form, which ends its
                        // ShowDialog.
                        if (++idleTicks > 40)
                        {
                            // An earlier step failure is kept in preference to the timeout.
                            failure = failure ?? new TimeoutException(top.Name + " stayed open");
                            top.DialogResult = DialogResult.Cancel;
                        }
                        return;
                    }
                    try
                    {
                        // next advances before the step runs, so a step that throws is not run
                        // again.
                        steps[next++](top);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                        // Cancelling ends ShowDialog so that open returns and the failure can be
                        // rethrown.
                        top.DialogResult = DialogResult.Cancel;
                    }
                };
                timer.Start();
                // This blocks until the modal form closes. If open throws before any form appears,
                // the exception leaves Drive directly and the timer is still disposed.
                open();
            }
            if (failure != null)
            {
                // Rethrows with the step's original stack trace.
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        internal static T Get<T>(Form form, string name) where T : Control
        {
            // Searches nested controls; Single throws when the name is missing or found more than
            // once.
            return (T)form.Controls.Find(name, true).Single();
        }

        internal static string[] Titles(Form form)
        {
            ListBox list = Get<ListBox>(form, "pagesListBox");
            return list.Items.Cast<object>().Select(list.GetItemText).ToArray();
        }

        /// <summary>
        /// Reads and answers the message box on top: its text (Mono keeps it in a field), caption
        /// and buttons.
        /// </summary>
        internal static string[] Answer(Form messageBox)
        {
            string text = (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
            // Labels are sorted so the result does not depend on layout, for example
            // "Cancel,No,Yes".
            string[] buttons = messageBox.Controls.OfType<Button>().Select(button => button.Text).OrderBy(label => label).ToArray();
            // Closes the box with OK, whatever buttons it offers.
            messageBox.DialogResult = DialogResult.OK;
            return new[] { messageBox.Text, text, string.Join(",", buttons) };
        }
    }
}
