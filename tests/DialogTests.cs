/*
 * Drives the Dialog through its list box and buttons as a user would. Each test offers the pages
 * Zeta and then Alpha, and checks what is shown and which page methods are called. Every run ends
 * with a step that clicks Cancel or OK; otherwise Drive cancels the form and reports a timeout.
 */
using System.Windows.Forms;

using Xunit;

using static torneTec.Common.PropertyFrame.Tests.DialogDriver;

namespace torneTec.Common.PropertyFrame.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test starts with fresh pages and empty
    /// Calls.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// Zeta is offered first so that the tests can see the list sorted by title.
        /// </summary>
        private TestPage zeta = new TestPage("Zeta");
        private TestPage alpha = new TestPage("Alpha");

        private void Run(params System.Action<Form>[] steps)
        {
            Dialog dialog = Offer(zeta, alpha);
            Drive(() => dialog.ShowDialog(null), steps);
        }

        private Control View(TestPage page) => (Control)page.View;

        [Fact]
        public void OpensWithTitleSortedPagesAndFirstPageShown()
        {
            Run(form =>
            {
                Assert.Equal("Settings", form.Text);
                // The titles are sorted, although Zeta was offered first.
                Assert.Equal(new[] { "Alpha", "Zeta" }, Titles(form));
                Assert.True(View(alpha).Visible);
                Assert.False(View(zeta).Visible);
                // The current view fills the pages panel.
                Assert.Equal(Get<Panel>(form, "pagesPanel").Bounds, View(alpha).Bounds);
                Get<Button>(form, "cancelButton").PerformClick();
            });
        }

        [Fact]
        public void SelectingAPageSwitchesUnlessTheModifiedPageIsInvalid()
        {
            Run(form =>
            {
                ListBox list = Get<ListBox>(form, "pagesListBox");
                // Index 1 is Zeta after sorting.
                list.SelectedIndex = 1;
                Assert.False(View(alpha).Visible);
                Assert.True(View(zeta).Visible);

                zeta.Modify();
                zeta.IsValid = false;
                // Leaving a modified page that fails validation calls only Validate. The selection
                // then returns to Zeta, and Zeta's view stays shown.
                list.SelectedIndex = 0;
                Assert.Equal(new[] { "Validate" }, zeta.Calls);
                Assert.Equal(1, list.SelectedIndex);
                Assert.True(View(zeta).Visible);
                Assert.False(View(alpha).Visible);
                Get<Button>(form, "cancelButton").PerformClick();
            });
        }

        [Fact]
        public void ApplyIsEnabledForAModifiedCurrentPageAndSavesItOnly()
        {
            Run(form =>
            {
                Button apply = Get<Button>(form, "applyButton");
                Assert.False(apply.Enabled);
                zeta.Modify();
                // A modified page that is not current leaves Apply disabled.
                Assert.False(apply.Enabled);
                alpha.Modify();
                Assert.True(apply.Enabled);

                apply.PerformClick();
                // Apply validates and saves only the current page; Zeta is untouched.
                Assert.Equal(new[] { "Validate", "SaveChanges" }, alpha.Calls);
                Assert.Empty(zeta.Calls);
                Assert.False(apply.Enabled);
                Get<Button>(form, "cancelButton").PerformClick();
            });
        }

        [Fact]
        public void OkValidatesAndSavesEveryPageAndCancelSavesNone()
        {
            Run(form =>
            {
                alpha.Modify();
                alpha.IsValid = false;
                // An invalid modified page keeps the dialog open, and nothing is saved.
                Get<Button>(form, "okButton").PerformClick();
                Assert.True(form.Visible);
                Assert.Equal(new[] { "Validate" }, alpha.Calls);

                alpha.IsValid = true;
                Get<Button>(form, "okButton").PerformClick();
            });
            // The second OK validates Alpha again and saves both pages, including the unmodified
            // Zeta. It then calls OnClosing on each page.
            Assert.Equal(new[] { "Validate", "Validate", "SaveChanges", "OnClosing" }, alpha.Calls);
            Assert.Equal(new[] { "SaveChanges", "OnClosing" }, zeta.Calls);

            // The closed dialog disposed the views, so the next one is offered new pages.
            zeta = new TestPage("Zeta");
            alpha = new TestPage("Alpha");
            Run(form =>
            {
                alpha.Modify();
                Get<Button>(form, "cancelButton").PerformClick();
            });
            // Cancel neither validates nor saves the modified Alpha; each page only gets
            // OnClosing.
            Assert.Equal(new[] { "OnClosing" }, alpha.Calls);
            Assert.Equal(new[] { "OnClosing" }, zeta.Calls);
        }

        [Fact]
        public void HelpShowsTheCurrentPagesHelp()
        {
            Run(form =>
            {
                // Help goes only to the current page, which is Alpha after sorting.
                Get<Button>(form, "helpButton").PerformClick();
                Assert.Equal(new[] { "ShowHelp" }, alpha.Calls);
                Assert.Empty(zeta.Calls);
                Get<Button>(form, "cancelButton").PerformClick();
            });
        }
    }
}
