/*
 * When AutoCAD loads this extension, Initialize builds the ribbon tab and panel by running Start
 * once; Terminate does nothing on unload.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using PelsaTia;
using System.Windows;
using Autodesk.Windows;
using Autodesk.AutoCAD.Windows;


namespace DrariRia
{
    public class Init : IExtensionApplication
    {
        public void Initialize()
        {
            // Start is also the rr command, so running that command repeats this setup.
            Ribbon.Ribbon r = new Ribbon.Ribbon();
            r.Start();
        }
       

        public void Terminate()
        {
          
        }
    }

    

    

    
}
