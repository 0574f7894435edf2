using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace PelsaTia
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resource1
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resource1()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("PelsaTia.Resource1", typeof(Resource1).Assembly);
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

        internal static System.Drawing.Bitmap an
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("an", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap HeXML_Export
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("HeXML_Export", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap open
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("open", resourceCulture);
            }
        }

        internal static string String
        {
            get
            {
                return ResourceManager.GetString("String", resourceCulture);
            }
        }
    }
}
