using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace DrariRia
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resource
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resource()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("DrariRia.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Export_HeXML
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Export_HeXML", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Help32
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Help32", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Import_HeXML
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Import_HeXML", resourceCulture);
            }
        }
    }
}
