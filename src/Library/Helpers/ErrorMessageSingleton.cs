/*
 * Turns each event raised through IMSErrorHandler into a line in error.log under the user's
 * application-data folder, then either shows a message box or writes to the main logger. In a
 * message box, the button the user presses is written back into the event args. Listening begins
 * only when Instance is first read, because the private constructor attaches the handler and
 * creates the log folder.
 */
using ImsPosLibraryCore.Helper;
using System;
using System.IO;
using System.Windows;

namespace POS.Library.Helpers
{
    public sealed class ErrorMessageSingleton
    {
        static string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        static string specificfolder = System.IO.Path.Combine(folder, "IMSPOS");
        /// <summary>
        /// Created lazily on the first Instance read and reused afterwards, so the handler is
        /// attached only once.
        /// </summary>
        static ErrorMessageSingleton instance = null;
        private ErrorMessageSingleton()
        {
            IMSErrorHandler.ImsErrorHandler += new EventHandler<ImsExceptionArgs>(Display_Message);
            // CreateDirectory does nothing when the folder already exists, so AppendText can write
            // without checking for it.
            _ = System.IO.Directory.CreateDirectory(specificfolder);
        }

        public static ErrorMessageSingleton Instance
        {
            get
            {
                if (instance == null)
                    instance = new ErrorMessageSingleton();

                return instance;
            }
        }

        public void Display_Message(object sender, ImsExceptionArgs e)
        {
           
            // Every event is written to the file first, whether or not a box is shown.
            WriteErrorLog(e.ImsMethod, e.ImsMessage);

            MessageBoxImage msgimage = new MessageBoxImage();
            MessageBoxButton msgbutton = MessageBoxButton.OK;
            // The message type sets the icon and buttons. Information gets the asterisk icon,
            // Exclamation gets OK, Cancel gets OKCancel and Question gets YesNo. Any other type
            // gets an error icon with OK.
            switch (e.ImsMessageType)
            {
                case ImsExceptionArgs.MessageType.Information:
                    msgimage = MessageBoxImage.Asterisk;
                    break;
                case ImsExceptionArgs.MessageType.Exclamation:
                    msgimage = MessageBoxImage.Exclamation;
                    break;
                case ImsExceptionArgs.MessageType.Cancel:
                    msgimage = MessageBoxImage.Exclamation;
                    msgbutton = MessageBoxButton.OKCancel;
                    break;
                case ImsExceptionArgs.MessageType.Question:
                    msgimage = MessageBoxImage.Question;
                    msgbutton = MessageBoxButton.YesNo;
                    break;
                default:
                    msgimage = MessageBoxImage.Error;
                    break;
            }
            if (e.ShowMessage)
            {
                // The pressed button is mapped back onto e.ImsAnswer, so the code that raised the
                // event can read the choice from the same args. Cancel, closing the box and any
                // other result all become Cancel.
                switch (System.Windows.MessageBox.Show(e.ImsMessage, e.ImsMethod, msgbutton, msgimage))
                {
                    case MessageBoxResult.Yes:
                        e.ImsAnswer = ImsExceptionArgs.AnwserType.Yes;
                        break;
                    case MessageBoxResult.No:
                        e.ImsAnswer = ImsExceptionArgs.AnwserType.No;
                        break;
                    case MessageBoxResult.OK:
                        e.ImsAnswer = ImsExceptionArgs.AnwserType.Ok;
                        break;
                    default:
                        e.ImsAnswer = ImsExceptionArgs.AnwserType.Cancel;
                        break;
                }
            }
            else
            {
                // When no box is wanted, the exception and "method : message" go to App.MainLogger
                // instead.
                App.MainLogger.Error(e.ex, e.ImsMethod + " : " + e.ImsMessage);
            }
        }

        public void WriteErrorLog(string method, string message)
        {
            AppendText(specificfolder, method, message);
        }

        public void AppendText(string appDataFolder, string method, string message)
        {
            try
            {
                var fileName = System.IO.Path.Combine(appDataFolder, "error.log");
                // The first write creates the file and later writes append to it. Each line joins
                // the current local time, the method and the message with " : ".
                if (!File.Exists(fileName))
                {
                    using (StreamWriter myWriter = File.CreateText(fileName))
                    {
                        myWriter.WriteLine(DateTime.Now.ToString() + " : " + method + " : " + message);
                    }
                }
                else
                {
                    using (StreamWriter myWriter = File.AppendText(fileName))
                    {
                        myWriter.WriteLine(DateTime.Now.ToString() + " : " + method + " : " + message);
                    }

                }

            }
            catch (Exception ex)
            {
                // Any failure is rethrown as ImsExcecption tagged "LogError", keeping only the
                // original message text.
                throw new ImsExcecption("LogError", ex.Message);
            }
        }
    }
}
