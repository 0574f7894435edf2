// Stand-in for AutoCAD's ribbon (AdWindows: Autodesk.Windows; acmgd: Autodesk.AutoCAD.Ribbon): the ribbon's tabs, panels and buttons
// as plain objects. They take WPF types (ImageSource, Orientation, ICommand), so they need WPF at run time (Mono has none).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Windows
{
    public enum RibbonItemSize { Standard, Large }
    public enum RibbonResizeStyles { DontResize }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string UID { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        public double MinWidth { get; set; }
        public RibbonItemSize Size { get; set; }
        public bool ShowText { get; set; }
        public bool ShowImage { get; set; }
        public System.Windows.Media.ImageSource LargeImage { get; set; }
    }

    public class RibbonItemCollection : List<RibbonItem> { }

    public class RibbonButton : RibbonItem
    {
        public System.Windows.Controls.Orientation Orientation { get; set; }
        public System.Windows.Input.ICommand CommandHandler { get; set; }
    }

    public class RibbonRowPanel : RibbonItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonPanelSource
    {
        public string Id { get; set; }
        public string UID { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonPanel
    {
        public bool IsAnonymous { get; set; }
        public RibbonResizeStyles ResizeStyle { get; set; }
        public RibbonPanelSource Source { get; set; }
        public RibbonControl RibbonControl { get; set; }
    }

    public class RibbonTab
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public bool IsVisible { get; set; }
        public bool IsAnonymous { get; set; }
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }

    /// <summary>
    /// A plain object holding a list of tabs here; in AdWindows, RibbonControl is a WPF control
    /// that lays out and draws them.
    /// </summary>
    public class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public RibbonTab FindTab(string id) => Tabs.FirstOrDefault(t => t.Id == id);
    }
}

namespace Autodesk.AutoCAD.Ribbon
{
    using Autodesk.Windows;

    public class RibbonPaletteSet
    {
        public bool Visible { get; set; }
        public RibbonControl RibbonControl { get; } = new RibbonControl();
    }

    public static class RibbonServices
    {
        public static RibbonPaletteSet RibbonPaletteSet { get; private set; }
        public static RibbonPaletteSet CreateRibbonPaletteSet()
        {
            RibbonPaletteSet = new RibbonPaletteSet();
            return RibbonPaletteSet;
        }
    }
}
