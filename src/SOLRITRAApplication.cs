/*
 * Sets up process-wide error handling and sign-in once, then runs actions that SOLRITRABroker
 * creates by name. Both Execute overloads call Initialize first, and a static flag makes its setup
 * run a single time. A login is attempted only when the current principal is not authenticated.
 * Idle, ProductName and ShowForm are static hooks that other code can subscribe to or replace.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
    public sealed class SOLRITRAApplication
    {
        /// <summary>
        /// The flag is set before any setup step runs, so a reentrant call made during the login
        /// step skips the setup.
        /// </summary>
        private static bool isInitialized = false;

        public static void Initialize()
        {
            if (!isInitialized)
            {
                isInitialized = true;

                // Makes resource lookups on this thread use the same culture as number and date
                // formatting.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
                Application.ThreadException += new ThreadExceptionEventHandler(ThreadExceptionHandler);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);
                // Routes SOLRITRAException.Show to the error form, the same form the two handlers
                // below use.
                SOLRITRAException.Show = new SOLRITRAException.ShowExceptionHandler(SOLRITRAFormError.Show);
                
                if (!Thread.CurrentPrincipal.Identity.IsAuthenticated) SOLRITRALoginClient.Login();
            }
        }

        private static void ThreadExceptionHandler(object sender, ThreadExceptionEventArgs e)
        {
            // SOLRITRAAbortException is treated as a deliberate cancel and shown to nobody.
            if (!(e.Exception is SOLRITRAAbortException))
                SOLRITRAFormError.Show(e.Exception);
        }

        /// <summary>
        /// Unlike the UI-thread handler, this handler does not filter SOLRITRAAbortException.
        /// </summary>
        private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            SOLRITRAFormError.Show(((Exception)e.ExceptionObject));
        }

        public static void Execute(string actionName)
        {
            Initialize();
            // Each call creates a new action instance, so no action state carries over between
            // calls.
            SOLRITRAAction action = SOLRITRABroker.CreateAction(actionName);
            action.Execute();
        }

        public static void Execute(string actionName, string actionParams)
        {
            Initialize();
            SOLRITRAAction action = SOLRITRABroker.CreateAction(actionName);
            action.Execute(actionParams);
        }

        public static event EventHandler Idle;

        /// <summary>
        /// Starts as Application.ProductName when the class's statics initialize, and the setter
        /// overrides it for the whole process.
        /// </summary>
        private static string _productName = Application.ProductName;
        public static string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }

        private static void ShowFormDefault(Form form)
        {
            form.Show();
        }
        /// <summary>
        /// A replaceable delegate; by default it calls Form.Show, which opens the form non-modally.
        /// </summary>
        public static ShowFormHandler ShowForm = new ShowFormHandler(ShowFormDefault);

        public static void DoIdle()
        {
            // Idle is raised with a null sender, and nothing happens when no handler is
            // subscribed.
            if (Idle != null)
                Idle(null, EventArgs.Empty);
        }
    }
}
