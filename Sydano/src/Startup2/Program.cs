/*
 * Hooks up exception logging before any window exists, makes the presenter with the form as its
 * view, which binds its events, keeps it in Tag, and runs the message loop until the form closes.
 */
using Sydano.Controls;
using Sydano.Hardware.IOBoard.GUI.Views;
using Sydano.Logger;
using System;
using System.Windows.Forms;

namespace Startup2
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            WinFormAppExceptionsHelper.CatchAllExceptions();
            WinFormAppExceptionsHelper.Log = SydanoLogger.LogError;

            var formMain = new FormMain();
            formMain.Tag = new IOBoardPresentation.IOBoardPresenter(formMain);
            Application.Run(formMain);
        }
    }
}
