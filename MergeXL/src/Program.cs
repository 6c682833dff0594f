using System;
using System.Windows.Forms;
using NLog;

using MergeXLLib;
using MergeXLLib.Excel;
using Application = System.Windows.Forms.Application;

namespace MergeXL
{
    /// <summary>
    /// Program entry point.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the Express version of the app.
        /// </summary>
        /// <param name="args">Command line parameters.</param>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Handles exceptions thrown on any thread, and shows only the message after logging
            // the full exception.
            AppDomain.CurrentDomain.UnhandledException +=
                delegate(object ds, UnhandledExceptionEventArgs de)
                {
                    logger.ErrorException("Unhandled exception", de.ExceptionObject as Exception);

                    // The direct cast throws if the object thrown is not an Exception; the logging
                    // line above passes null in that case instead.
                    MessageBox.Show(
                        ((Exception)de.ExceptionObject).Message, 
                        MergeXLLib.Application.AppName, 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                };
            
            // The trial check: trial state that is missing or damaged throws, and the handler
            // above shows its message; an ended trial refuses to run.
            if (License.SerialKey == null || License.TrialStart == null || License.TrialStart.Length < 8)
            {
                throw new SerialKeyException();
            }
            if (License.GetDaysLeft() <= 0)
            {
                MessageBox.Show("The trial period has ended.", MergeXLLib.Application.AppName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            logger.Info("This is the express version");
            // Command line arguments are passed on to the main form.
            Application.Run(new FormMergeXL(args));
        }

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
