using System.Windows.Forms;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Shows messages to the user
    /// </summary>
    public interface IMessageHandler
    {
        /// <summary>
        /// Shows a message to the user and returns the user's answer
        /// </summary>
        /// <param name="message"> The message </param>
        /// <param name="owner"> Owner window of the message box, or null </param>
        DialogResult SubmitMessage(BaseMessage message, IWin32Window owner);
    }
}
