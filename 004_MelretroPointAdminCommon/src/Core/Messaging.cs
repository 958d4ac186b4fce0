using System;
using System.Windows.Forms;
using BBS.TracerX;

namespace Melretro.SqlAdminToolset.Core
{
    /// <summary>
    /// Tells the user something: with a message box in a windowed tool, on the console when the
    /// tool runs in command-line mode (<see cref="CoreGlobals.commandLineMode"/>). Every message is
    /// also logged.
    /// </summary>
    public class Messaging
    {
        protected static readonly Logger Log = Logger.GetLogger("Messaging");

        public Messaging()
        {
        }

        /// <summary>
        /// Shows an error; on the console it goes to standard error.
        /// </summary>
        public static void ShowError(string sMessage)
        {
            Log.ErrorFormat("{0}", sMessage);
            Show(sMessage, "Error", MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows a warning; on the console it goes to standard error.
        /// </summary>
        public static void ShowWarning(string sMessage)
        {
            Log.WarnFormat("{0}", sMessage);
            Show(sMessage, "Warning", MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Shows a notice; on the console it goes to standard output.
        /// </summary>
        public static void ShowInformation(string sMessage)
        {
            Log.InfoFormat("{0}", sMessage);
            Show(sMessage, null, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Shows the message followed by the exception's message as an error. The whole exception,
        /// with its stack, goes to the log only.
        /// </summary>
        public static void ShowException(string sMessage, Exception ex)
        {
            Log.ErrorFormat("{0}\r\n{1}", sMessage, ex);
            string sText = (ex == null) ? sMessage : string.Format("{0}\r\n\r\n{1}", sMessage, ex.Message);
            Show(sText, "Error", MessageBoxIcon.Error);
        }

        /// <summary>
        /// Asks a yes/no question and returns DialogResult.Yes or DialogResult.No. On the console
        /// the answer is read from standard input: a line starting with "y" means Yes; anything
        /// else, or no input at all (an unattended run), means No.
        /// </summary>
        public static DialogResult ShowConfirmation(string sMessage)
        {
            using (Log.InfoCall())
            {
                Log.InfoFormat("Asking: {0}", sMessage);
                DialogResult dr = DialogResult.No;

                if (CoreGlobals.commandLineMode)
                {
                    Console.Write("{0} [y/N] ", sMessage);
                    string sAnswer = Console.In.ReadLine();
                    if (sAnswer == null)
                    {
                        Console.WriteLine();
                    }
                    else if (sAnswer.Trim().StartsWith("y", StringComparison.OrdinalIgnoreCase))
                    {
                        dr = DialogResult.Yes;
                    }
                }
                else
                {
                    dr = MessageBox.Show(sMessage, CoreGlobals.productName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }

                Log.InfoFormat("Answer: {0}", dr);
                return dr;
            }
        }

        /// <summary>
        /// Console: "Error: text" to standard error when a label is given, the bare text to
        /// standard output otherwise. Window: a message box captioned with the product name.
        /// </summary>
        private static void Show(string sMessage, string sConsoleLabel, MessageBoxIcon icon)
        {
            if (CoreGlobals.commandLineMode)
            {
                if (sConsoleLabel == null)
                {
                    Console.WriteLine(sMessage);
                }
                else
                {
                    Console.Error.WriteLine("{0}: {1}", sConsoleLabel, sMessage);
                }
            }
            else
            {
                MessageBox.Show(sMessage, CoreGlobals.productName, MessageBoxButtons.OK, icon);
            }
        }
    }
}
