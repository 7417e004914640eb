/*
 * Code reports an error or message by building an ImsExceptionArgs and passing it to
 * OnErrorCaught, which raises one static event to every subscriber; ImsExcecption is a separate
 * exception type that carries the reporting method's name alongside its message.
 */
using System;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// Routes the errors and messages that library and screen code report to whoever listens
    /// (the program's ErrorMessageSingleton shows and logs them).
    /// </summary>
    public static class IMSErrorHandler
    {
        public static event EventHandler<ImsExceptionArgs> ImsErrorHandler;

        public static void OnErrorCaught(ImsExceptionArgs e)
        {
            // With no subscriber the report is dropped silently; the sender is null because the
            // raiser is a static class.
            ImsErrorHandler?.Invoke(null, e);
        }
    }

    public class ImsExceptionArgs : EventArgs
    {
        public enum MessageType { Error, Information, Exclamation, Cancel, Question }
        public enum AnwserType { None, Yes, No, Ok, Cancel }

        public string ImsMethod { get; set; }
        public string ImsMessage { get; set; }
        public Exception ex { get; set; }
        public bool ShowMessage { get; set; }
        public MessageType ImsMessageType { get; set; }
        public AnwserType ImsAnswer { get; set; }

        /// <summary>
        /// The message type and answer stay at their defaults, Error and None, unless set
        /// afterwards.
        /// </summary>
        public ImsExceptionArgs(string method, string message, Exception ex = null, bool showMessage = false)
        {
            ImsMethod = method;
            ImsMessage = message;
            this.ex = ex;
            ShowMessage = showMessage;
        }
    }

    public class ImsExcecption : Exception
    {
        public string ImsMethod { get; }

        public ImsExcecption(string method, string message) : base(message)
        {
            ImsMethod = method;
        }
    }
}
