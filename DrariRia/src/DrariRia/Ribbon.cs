/*
 * Builds a ribbon tab in AutoCAD's ribbon palette with a panel of three large buttons: Import,
 * Export and Help. Start creates and shows the palette set if needed and reuses the tab if it
 * already exists. It always adds a new panel, so each run of Start appends another one. Every
 * button gets a RibbonCommandHandler, which picks its action from the prefix of the clicked
 * button's UID, so the prefixes written in Start and tested in Execute must stay in step.
 * getBitmap turns the embedded System.Drawing bitmaps into WPF images that the ribbon can display.
 */
using Autodesk.AutoCAD.Runtime;
using System.Windows.Media;
using PelsaTia;
using Autodesk.AutoCAD.ApplicationServices;
using System.Reflection;

namespace DrariRia.Ribbon
{
    public class Ribbon
    {
        [CommandMethod("rr")]
        public void Start()
        {
            // The palette set can be absent at load, and RibbonControl is read from it below, so
            // it has to exist first.
            if (Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet == null)
                Autodesk.AutoCAD.Ribbon.RibbonServices.CreateRibbonPaletteSet();

            if (!Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.Visible)
                Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.Visible = true;

            Autodesk.Windows.RibbonControl ribCon = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl;

            // Looking the tab up by its id lets later runs reuse the existing tab instead of
            // adding a second one with the same id.
            Autodesk.Windows.RibbonTab tab = ribCon.FindTab("ID_PelsaTiaLink");
            if (tab == null)
            {
                string id = "ID_PelsaTiaLink";

                tab = new Autodesk.Windows.RibbonTab();
                tab.Id = id;
                tab.Name = id;
                tab.IsVisible = true;
                tab.IsAnonymous = true;
                tab.Description = "V_desc";
                tab.Title = "Alrinor";
                ribCon.Tabs.Add(tab);
            }

            Autodesk.Windows.RibbonPanel panel = new Autodesk.Windows.RibbonPanel();
            panel.IsAnonymous = true;
            panel.ResizeStyle = Autodesk.Windows.RibbonResizeStyles.DontResize;

            Autodesk.Windows.RibbonPanelSource source = new Autodesk.Windows.RibbonPanelSource();
            source.Title = "Alrinor Infrastructure Link";
            source.Name = "General";
            // A fresh GUID on every run gives each added panel source its own id, which is copied
            // into UID below.
            source.Id = System.Guid.NewGuid().ToString();
            source.UID = source.Id;

            Autodesk.Windows.RibbonRowPanel rp = new Autodesk.Windows.RibbonRowPanel();

            rp.Id = System.Guid.NewGuid().ToString();
            rp.MinWidth = 200;


            Autodesk.Windows.RibbonButton bt;

            //get the image from resources 
            bt = new Autodesk.Windows.RibbonButton();
            bt.Text = "Import";
            bt.Size = Autodesk.Windows.RibbonItemSize.Large;
            bt.LargeImage = getBitmap(Resource.Import_HeXML);
            // Execute recognises the button only by the "Import_" prefix; the GUID after it keeps
            // UIDs distinct across runs.
            bt.UID = "Import_" + System.Guid.NewGuid().ToString();
            bt.ShowImage = true;
            bt.ShowText = true;
            bt.Orientation = System.Windows.Controls.Orientation.Vertical;
            // The handler holds no state, so a separate instance per button behaves the same as a
            // shared one.
            bt.CommandHandler = new RibbonCommandHandler();
            bt.Description = "Help for button import";
            bt.MinWidth = 50;
            rp.Items.Add(bt);


            bt = new Autodesk.Windows.RibbonButton();
            bt.Text = "Export";
            bt.Size = Autodesk.Windows.RibbonItemSize.Large;
            bt.LargeImage = getBitmap(Resource.Export_HeXML);
            bt.UID = "Export_" + System.Guid.NewGuid().ToString();
            bt.ShowImage = true;
            bt.ShowText = true;
            bt.Orientation = System.Windows.Controls.Orientation.Vertical;
            bt.CommandHandler = new RibbonCommandHandler();
            bt.Description = "help for button export";
            bt.MinWidth = 50;
            rp.Items.Add(bt);


            bt = new Autodesk.Windows.RibbonButton();
            bt.Text = "Help";
            bt.Size = Autodesk.Windows.RibbonItemSize.Large;
            bt.LargeImage = getBitmap(Resource.Help32);
            bt.UID = "Help_" + System.Guid.NewGuid().ToString();
            bt.ShowImage = true;
            bt.ShowText = true;
            bt.Orientation = System.Windows.Controls.Orientation.Vertical;
            bt.CommandHandler = new RibbonCommandHandler();
            bt.Description = "help requested";
            bt.MinWidth = 50;
            rp.Items.Add(bt);



            // The row panel goes into the source, and the source into the panel; the panel is then
            // added to the tab.
            source.Items.Add(rp);

            panel.Source = source;

            panel.RibbonControl = ribCon;

            tab.Panels.Add(panel);
        }

        /// <summary>
        /// Saves the bitmap as PNG into a memory stream and hands that stream to a WPF BitmapImage,
        /// because LargeImage takes a WPF image source rather than a System.Drawing bitmap.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapImage getBitmap(System.Drawing.Bitmap image)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

            System.Windows.Media.Imaging.BitmapImage disimage = new System.Windows.Media.Imaging.BitmapImage();
            disimage.BeginInit();
            disimage.StreamSource = ms;
            disimage.EndInit();

            return disimage;
        }




        /// <summary>
        /// Runs the same setup as the rr command by calling Start.
        /// </summary>
        public void Initialize()
        {
            Start();
        }

        public void Terminate()
        {
        }
    }

    /// <summary>
    /// Shared click handler for the ribbon buttons; the ribbon passes the clicked button as the
    /// command parameter.
    /// </summary>
    public class RibbonCommandHandler : System.Windows.Input.ICommand
    {
        /// <summary>
        /// The buttons are always enabled.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event System.EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Any parameter that is not a ribbon button is ignored.
            if (parameter is Autodesk.Windows.RibbonButton)
            {
                Autodesk.Windows.RibbonButton button = (Autodesk.Windows.RibbonButton)parameter;
                // The three prefixes differ, so at most one branch matches a given UID.
                if (button.UID.StartsWith("Import_")) 
                    Alrinor.AlrinorImport ();
                if (button.UID.StartsWith("Export_"))
                    Alrinor.AlrinorExport();
                if (button.UID.StartsWith("Help_"))
                {
                    // The help file is expected next to the assembly that defines importHeXML: the
                    // assembly's folder, a backslash, then PelsaTiaLink.chm.
                    string filename = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetAssembly(typeof(importHeXML)).Location) + @"\" + "PelsaTiaLink.chm";
                    // With a null parent the CHM opens without an owner window.
                    System.Windows.Forms.Help.ShowHelp(null, filename);
                }
            }
        }

        
    }
}
