using System.Collections.Generic;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Severity of a message
    /// </summary>
    public enum Severity
    {
        Error
    }

    /// <summary>
    /// Buttons with which the user answers a message
    /// </summary>
    public enum DialogFormat
    {
        Ok,
        YesNoCancel
    }

    /// <summary>
    /// Base class of the messages that are shown to the user
    /// </summary>
    public abstract class BaseMessage
    {
        private readonly List<string> parameters = new List<string>();

        /// <summary>
        /// Constructor
        /// </summary>
        protected BaseMessage(Severity severity)
        {
            Severity = severity;
        }

        /// <summary>
        /// Gets the severity of the message
        /// </summary>
        public Severity Severity { get; }

        /// <summary>
        /// Gets the name of the module that reports the message
        /// </summary>
        public string ModuleName { get; protected set; }

        /// <summary>
        /// Gets the main module number of the message
        /// </summary>
        public int MainModuleNumber { get; protected set; }

        /// <summary>
        /// Gets the sub module number of the message
        /// </summary>
        public int SubModuleNumber { get; protected set; }

        /// <summary>
        /// Gets the code of the message within its module
        /// </summary>
        public int MessageCode { get; protected set; }

        /// <summary>
        /// Gets the buttons with which the user answers
        /// </summary>
        public DialogFormat DialogFormat { get; protected set; }

        /// <summary>
        /// Gets the parameters of the message; an absent parameter is null
        /// </summary>
        public IList<string> Parameters => parameters.AsReadOnly();

        /// <summary>
        /// Adds a parameter to the message
        /// </summary>
        protected void AddParameter(string parameter)
        {
            parameters.Add(parameter);
        }
    }
}
