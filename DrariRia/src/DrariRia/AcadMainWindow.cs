/*
 * Exposes AutoCAD's main window as a WinForms owner window, reading its handle on every access.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;




namespace DrariRia
{
    public class AcadMainWindow : IWin32Window
    {
        public IntPtr Handle
        {
            get { return Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle; }
        }
    }
}
