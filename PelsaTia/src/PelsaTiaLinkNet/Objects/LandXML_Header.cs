/*
 * A plain holder of unit names as strings, one property per unit kind. Nothing here checks or
 * converts the values, and each starts null.
 */
namespace PelsaTiaLinkNet.Objects
{
    // Einheiten aus <Units> der Datei bzw. der Zeichnung
    public class LandXML_Header
    {
        public string Units_linearUnit { get; set; }
        public string Units_areaUnit { get; set; }
        public string Units_volumeUnit { get; set; }
        public string Units_angularUnit { get; set; }
        public string Units_directionUnit { get; set; }
        public string Units_temperatureUnit { get; set; }
        public string Units_pressureUnit { get; set; }
    }
}
