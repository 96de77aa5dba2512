using torneTec.Common.MessageHandler;

namespace torneTec.Common.PropertyFrame.Messages
{
    /// <summary>
    /// Message for an error which occurs during creation of a property page
    /// </summary>
    public class CannotCreatePage : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CannotCreatePage(string clsid)
            : base(Severity.Error)
        {
            // The module name and numbers match the ones the dialog form passes when it creates
            // its message handler.
            ModuleName = "UserManager";
            MainModuleNumber = 45;
            SubModuleNumber = 1;
            // Message codes are 1, 2 and 3 within this module; each message class needs its own
            // distinct code.
            MessageCode = 1;

            // Page creation failures use YesNoCancel, while the help failure uses a plain Ok.
            DialogFormat = DialogFormat.YesNoCancel;
            // The parameter holds a CLSID string or a page title, and is null when the options
            // page or its view is missing.
            AddParameter(clsid);
        }
    }

    /// <summary>
    /// Message for an error which occurs during creation of a property page
    /// </summary>
    public class CannotCreatePageEx : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CannotCreatePageEx(string clsid, string message)
            : base(Severity.Error)
        {
            ModuleName = "UserManager";
            MainModuleNumber = 45;
            SubModuleNumber = 1;
            MessageCode = 2;

            DialogFormat = DialogFormat.YesNoCancel;
            // The second parameter holds the HRESULT in hexadecimal followed by the COM error
            // text.
            AddParameter(clsid);
            AddParameter(message);
        }
    }

    /// <summary>
    /// Message for an error which occurs when help should be opened
    /// </summary>
    public class CannotOpenHelp : BaseMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CannotOpenHelp(string name)
            : base(Severity.Error)
        {
            ModuleName = "UserManager";
            MainModuleNumber = 45;
            SubModuleNumber = 1;
            MessageCode = 3;

            DialogFormat = DialogFormat.Ok;
            // The name is the title of the page whose help could not be opened.
            AddParameter(name);
        }
    }
}
