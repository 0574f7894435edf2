/*
 * Detect_Details writes a header naming the conversion into the caller's list, then one line per
 * selected object. For points with a non-null local grid it adds the scaled coordinates. It then
 * keeps that list as Lines for frm_Report.
 */
using System.Collections.Generic;

namespace PelsaTiaLinkNet.Objects
{
    // Protokoll des Imports, Werte in Zeichnungseinheiten umgerechnet
    public class HeXML_Details
    {
        public enum UnitConverter { Meter2Feet, Feet2Meter }

        private readonly UnitConverter m_Converter;
        private readonly double m_Factor;

        public HeXML_Details(UnitConverter converter)
        {
            m_Converter = converter;
            // Feet2Meter multiplies by 0.3048 and Meter2Feet by its reciprocal. For example, E=100
            // with Meter2Feet is written as 328.084.
            m_Factor = converter == UnitConverter.Meter2Feet ? 3.280839895013123 : 0.3048;
        }

        public List<string> Lines { get; private set; } = new List<string>();

        public void Detect_Details(List<object> selected, List<string> output)
        {
            output.Add("Unit conversion: " + m_Converter);
            foreach (object obj in selected)
            {
                string line = obj.GetType().Name.Replace("HeXML_", "") + ": " + ((HeXML_Object)obj).Description_Name;
                HeXML_Point point = obj as HeXML_Point;
                if (point != null && point.Coordinate_Local_Grid != null)
                    line += string.Format("  E={0:F3} N={1:F3} H={2:F3}", point.Coordinate_Local_Grid.e * m_Factor,
                        point.Coordinate_Local_Grid.n * m_Factor, point.Coordinate_Local_Grid.hghthO * m_Factor);
                output.Add(line);
            }
            // Lines now refers to the same list object as output, so later changes to output also
            // show in Lines.
            Lines = output;
        }
    }
}
