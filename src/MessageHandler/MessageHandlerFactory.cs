/*
 * Turns a BaseMessage into a WinForms message box. The factory returns a handler bound only to the
 * module name, which becomes the box caption. The message supplies its numbers, parameters,
 * buttons and icon.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Creates the message handler of a module
    /// </summary>
    public static class MessageHandlerFactory
    {
        /// <summary>
        /// Creates a message handler for a module
        /// </summary>
        public static IMessageHandler CreateMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            // mainModuleNumber and subModuleNumber are not used; the numbering shown comes from
            // each message.
            return new MessageBoxHandler(moduleName);
        }

        /// <summary>
        /// Shows each message in a message box
        /// </summary>
        private sealed class MessageBoxHandler : IMessageHandler
        {
            private readonly string moduleName;

            internal MessageBoxHandler(string moduleName)
            {
                this.moduleName = moduleName;
            }

            public DialogResult SubmitMessage(BaseMessage message, IWin32Window owner)
            {
                // The first line is main.sub.code, so 45, 1 and 1 give "45.1.1". Each parameter
                // follows on its own line. A null parameter becomes an empty line, because
                // string.Join treats null as empty.
                var lines = new List<string> { string.Format("{0}.{1}.{2}", message.MainModuleNumber, message.SubModuleNumber, message.MessageCode) };
                lines.AddRange(message.Parameters);
                string text = string.Join(Environment.NewLine, lines);

                // Any format other than YesNoCancel shows a single OK button.
                MessageBoxButtons buttons = message.DialogFormat == DialogFormat.YesNoCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.OK;
                // Only Error gets an icon; every other severity shows none.
                MessageBoxIcon icon = message.Severity == Severity.Error ? MessageBoxIcon.Error : MessageBoxIcon.None;

                return MessageBox.Show(owner, text, moduleName, buttons, icon);
            }
        }
    }
}
