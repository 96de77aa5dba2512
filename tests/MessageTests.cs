/*
 * Checks how the dialog reports pages it cannot show. The message box comes up before the dialog
 * window, so the first step answers it. The second step checks that only the good page is listed
 * and shown, then cancels. A malformed CLSID fails before any form opens.
 */
using System;
using System.Windows.Forms;

using Xunit;

using static torneTec.Common.PropertyFrame.Tests.DialogDriver;

namespace torneTec.Common.PropertyFrame.Tests
{
    public class MessageTests
    {
        private static string[] OpenWithBrokenPage(object view)
        {
            string[] message = null;
            TestPage good = new TestPage("Good");
            Dialog dialog = Offer(new TestPage("Broken") { View = view }, good);
            Drive(() => dialog.ShowDialog(null),
                messageBox => message = Answer(messageBox),
                form =>
                {
                    Assert.Equal(new[] { "Good" }, Titles(form));
                    Assert.True(((Control)good.View).Visible);
                    Get<Button>(form, "cancelButton").PerformClick();
                });
            return message;
        }

        [Fact]
        public void PageWithoutViewIsReportedWithoutParameter()
        {
            // A null view gives message 45.1.1 with a null parameter, which becomes an empty line
            // after the number, and Yes, No and Cancel buttons.
            Assert.Equal(new[] { "UserManager", "45.1.1" + Environment.NewLine, "Cancel,No,Yes" }, OpenWithBrokenPage(null));
        }

        [Fact]
        public void ViewOfUnknownKindIsReportedWithThePageTitle()
        {
            // A view that is neither a Control nor a UIElement is reported with the page title as
            // its parameter.
            Assert.Equal(new[] { "UserManager", "45.1.1" + Environment.NewLine + "Broken", "Cancel,No,Yes" }, OpenWithBrokenPage("not a view"));
        }

        [Fact]
        public void MalformedClsidThrowsBeforeAnyFormOpens()
        {
            Dialog dialog = Offer(new TestPage("Good"));
            dialog.OlePages = new[] { "not-a-clsid" };
            // No step runs, so the FormatException from ShowDialog passes straight out of Drive.
            Assert.Throws<FormatException>(() => Drive(() => dialog.ShowDialog(null)));
        }
    }
}
