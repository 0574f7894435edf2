/*
 * Object kinds that add little or nothing to HeXML_Object. The tree view groups objects by these
 * types and nests alignment profiles.
 */
using System.Collections.Generic;

namespace PelsaTiaLinkNet.Objects
{
    public class HeXML_PointGroup : HeXML_Object { }

    public class HeXML_Area : HeXML_Object { }

    public class HeXML_Surface : HeXML_Object { }

    public class HeXML_Line : HeXML_Object { }

    public class HeXML_Alignment : HeXML_Object
    {
        /// <summary>
        /// Starts as an empty list, so a new alignment adds no profile nodes.
        /// </summary>
        public List<HeXML_Profile> Profiles { get; set; } = new List<HeXML_Profile>();
    }

    public class HeXML_Profile : HeXML_Object
    {
        // gesetzt vom Baum, wenn der Knoten des Längsprofils angehakt ist
        public bool IsSelected { get; set; }
    }

    public class HeXML_Corridor : HeXML_Object
    {
        public string Intern_Name { get; set; }
        public string Intern_String { get; set; }
    }
}
