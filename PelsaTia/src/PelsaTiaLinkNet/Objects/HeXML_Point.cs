/*
 * Point data carried through import and export. HeXML_Details reads only Coordinate_Local_Grid and
 * skips points whose grid is null.
 */
namespace PelsaTiaLinkNet.Objects
{
    public class HeXML_Point : HeXML_Object
    {
        public string Annotation1 { get; set; }
        public string UniqueID { get; set; }
        public HeXML_Point_Coordinates_Grid Coordinate_Local_Grid { get; set; }
        public string PointCode { get; set; }
        public string PointCodeDesc { get; set; }
        /// <summary>
        /// Starts as an empty string, unlike the other text properties, which start null.
        /// </summary>
        public string PointCodeGroup { get; set; } = "";
    }

    // Lokale Gitterkoordinaten (Ost, Nord, orthometrische Höhe)
    public class HeXML_Point_Coordinates_Grid
    {
        public double e { get; set; }
        public double n { get; set; }
        public double hghthO { get; set; }
    }
}
