using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Sydano.Controls
{
    /// <summary>
    /// Sends every exception left unhandled, on the UI thread or another, to Log; on the UI thread
    /// and in faulted tasks the program goes on.
    /// </summary>
    public static class WinFormAppExceptionsHelper
    {
        public static Action<string> Log { get; set; }

        public static void CatchAllExceptions()
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (sender, e) => Log?.Invoke("Unhandled exception: " + e.Exception);
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => Log?.Invoke("Unhandled exception: " + e.ExceptionObject);
            TaskScheduler.UnobservedTaskException += (sender, e) =>
            {
                Log?.Invoke("Unobserved task exception: " + e.Exception);
                e.SetObserved();
            };
        }
    }
}
