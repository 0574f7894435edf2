/*
 * Runs the export dialog end to end on drawings opened through the Civil test helper, then checks
 * the written HeXML file with LINQ to XML. Export takes the steps in a fixed order (open the
 * drawing, show the dialog, read the Civil objects, check every node, export to a temp file) and
 * returns the loaded root. The helpers below pick elements by local name, so namespaces never have
 * to be spelled out. The first test also writes feature tables straight through HeXMLWriter and
 * reads the export back with the import dialog. The second uses a drawing in feet to check units,
 * curve kinds, spiral groups and turn direction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace PelsaTia.Tests
{
    public class ExportTests
    {
        /// <summary>LE on a drawing: Read Civil Objects, check all, Export HeXML through the dialog; the report's texts and the file.</summary>
        static XElement Export(string drawing, out exportHexML dialog, out List<string> report)
        {
            // Each Civil.Answering call returns a list: it must be empty for the show and read
            // steps, while the list from the export step is handed back as report.
            Civil.Open(drawing);
            exportHexML d = null;
            // The dialog is stored in Alrinor.expHexml as well as in d before the read and export
            // steps run on it.
            Assert.Empty(Civil.Answering(DialogResult.OK, () => d = Alrinor.expHexml = Civil.Show(new exportHexML())));
            Assert.Empty(Civil.Answering(DialogResult.OK, () => Civil.Call(d, "TSB_ReadCivilObjs_Click", null, EventArgs.Empty)));
            // The predicate accepts every node, so every object that was read in is checked and
            // goes into the export.
            Civil.Check(d, n => true);
            // The output goes to the temp folder under the drawing's file name with export- in
            // front, so sample.dwg.xml gives export-sample.dwg.xml; the first test rebuilds that
            // path by hand.
            string file = Path.Combine(Path.GetTempPath(), "export-" + Path.GetFileName(drawing));
            report = Civil.Answering(DialogResult.OK, () => d.exportToHeXML(file));
            dialog = d;
            return XElement.Load(file);
        }

        /// <summary>
        /// Matches on local name only and searches all depths, not just children, so the LandXML
        /// namespace is ignored.
        /// </summary>
        static IEnumerable<XElement> All(XElement x, string name) => x.Descendants().Where(e => e.Name.LocalName == name);
        /// <summary>
        /// First throws when no element of that kind has the given name attribute, so a missing
        /// object fails the test right there.
        /// </summary>
        static XElement One(XElement x, string name, string named) => All(x, name).First(e => (string)e.Attribute("name") == named);
        /// <summary>
        /// Falls back to uniqueID for elements without a name. Sorting makes the comparison
        /// independent of the writer's order, and duplicates are kept, as the two Lot parcels of
        /// the second test need.
        /// </summary>
        static string[] Names(IEnumerable<XElement> xs) => xs.Select(e => (string)e.Attribute("name") ?? (string)e.Attribute("uniqueID")).OrderBy(s => s).ToArray();
        /// <summary>
        /// Splits on single spaces only, so "125 125 13" gives 125, 125 and 13, while a doubled
        /// space yields an empty part that double.Parse rejects.
        /// </summary>
        static double[] Nums(XElement x) => x.Value.Split(' ').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();

        [Fact]
        public void Export_writes_every_checked_object_and_import_reads_the_file_back()
        {
            XElement xml = Export(Civil.SampleDrawing, out exportHexML dialog, out List<string> report);
            string text = Assert.Single(report);
            // Each name only has to appear somewhere in the one report text; the alignment shows
            // as Road A here but as Road_A in the XML below.
            foreach (string name in new[] { "Protocol Export HeXML", "Trees", "Other points", "EG", "Road A", "Path B", "Corridor A", "Lot 2", "FENCE" })
                Assert.Contains(name, text);

            Assert.Equal("meter", (string)All(xml, "Metric").Single().Attribute("linearUnit"));
            Assert.Equal(new[] { "P1", "P2", "P3", "P4" }, Names(One(xml, "CgPoints", "Trees").Elements()));
            XElement other = All(xml, "CgPoints").Single(e => e.Attribute("name") == null);   // S1 lies in no group but _All Points
            Assert.Equal(new[] { 125.0, 125, 13 }, Nums(other.Elements().Single(e => (string)e.Attribute("name") == "S1")));
            XElement eg = One(xml, "Surface", "EG");
            // Seven P and eight F elements are counted anywhere under the EG surface, whatever
            // their parents are.
            Assert.Equal(7, All(eg, "P").Count());
            Assert.Equal(8, All(eg, "F").Count());
            Assert.Single(All(eg, "Breakline"));
            XElement road = One(xml, "Alignment", "Road_A");
            // Single requires exactly one CoordGeom, and its children must come in exactly this
            // order.
            Assert.Equal(new[] { "Line", "Curve", "Spiral" }, All(road, "CoordGeom").Single().Elements().Select(e => e.Name.LocalName));
            Assert.Equal(new[] { 0, 200.0 }, Nums(All(road, "PI").First()).Select(v => Math.Round(v, 6)));   // the arc's tangents meet at x 200 y 0
            Assert.Single(All(road, "ParaCurve"));
            Assert.Single(All(One(xml, "Alignment", "Road_A_FG_0"), "ProfAlign"));   // the writer's own alignment per chosen profile
            Assert.Equal(2, All(One(xml, "PlanFeature", "FENCE"), "Line").Count());
            DataSet features = new DataSet();   // a caller's feature data set of two tables: two plan features
            foreach (string name in new[] { "F1", "F2" })
            {
                DataTable table = features.Tables.Add(name);
                // Columns added without a type hold strings, so each row's numbers are stored as
                // text.
                foreach (string col in new[] { "typ", "start x", "start y", "start z", "end x", "end y", "end z" })
                    table.Columns.Add(col);
                // Each table gets one row: a line from 0,0,0 to 1,1,0.
                table.Rows.Add("Line", 0, 0, 0, 1, 1, 0);
            }
            string file = Path.GetTempFileName();
            // The writer runs outside the dialog: the root node first, then the features, then
            // Write puts the file on disk. The assert expects the PlanFeature names to be the
            // table names.
            HeXMLWriter writer = new HeXMLWriter(file);
            writer.AddNodeHeXML();
            writer.AddFeaturesLinesLandXML(new List<DataSet> { features });
            writer.Write();
            Assert.Equal(new[] { "F1", "F2" }, Names(All(XElement.Load(file), "PlanFeature")));
            Assert.Equal("http://www.w3.org/2001/XMLSchema-instance",   // the vendor node's schemaLocation is of the xsi namespace
                writer.document.DocumentElement["HexagonLandXML"].Attributes["xsi:schemaLocation"].NamespaceURI);
            Assert.Equal(new[] { "Lot 1", "Lot 2" }, Names(One(xml, "Parcels", "Site 1").Elements()));
            XElement hexagon = All(xml, "HexagonLandXML").Single();
            // The vendor block lists every exported point, whether grouped or not: P1 to P4 of
            // Trees, and S1.
            Assert.Equal(new[] { "P1", "P2", "P3", "P4", "S1" }, Names(All(hexagon, "Point")));
            Assert.Equal("P1.jpg", (string)All(hexagon, "DocFileRef").Single().Attribute("name"));

            // Clicking OK with No as the answer must show exactly one message containing this text
            // and leave the dialog open.
            Assert.Contains("not been exported yet", Assert.Single(Civil.Answering(DialogResult.No, () => Civil.Call(dialog, "btnOK_Click", null, EventArgs.Empty))));
            Assert.False(dialog.IsDisposed);
            dialog.Close();

            importHeXML import = Civil.Show(new importHeXML());   // the written file, opened by LI
            // This path repeats the one Export built, so it holds only while the sample drawing's
            // file name is sample.dwg.xml. The empty list means reading the file showed no
            // message.
            Assert.Empty(Civil.Answering(DialogResult.OK, () => Civil.Call(import, "readHeXML", Path.Combine(Path.GetTempPath(), "export-sample.dwg.xml"))));
            TreeNode[] nodes = Civil.Tree(import).Nodes.Cast<TreeNode>().ToArray();
            // Point names are sorted before they are compared, while the group names keep the
            // tree's order.
            Assert.Equal(new[] { "P1", "P2", "P3", "P4", "S1" }, nodes.Single(n => n.Text == "Points").Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
            Assert.Equal(new[] { "Trees" }, nodes.Single(n => n.Text == "Point Groups").Nodes.Cast<TreeNode>().Select(n => n.Text));
            import.Close();
        }

        [Fact]
        public void Export_keeps_units_curve_types_arc_PI_and_same_named_parcels()
        {
            XElement xml = Export(Civil.Data("export-feet.dwg.xml"), out exportHexML dialog, out List<string> report);
            Assert.DoesNotContain(Civil.All(Civil.Tree(dialog).Nodes), n => n.Text == "Other points");   // every point is in a group
            Assert.DoesNotContain(Civil.Field<List<DataSet>>(dialog, "m_dataSetAligsGeom").SelectMany(d => d.Tables.Cast<DataTable>()).SelectMany(t => t.Rows.Cast<DataRow>()),
                r => r["LengthAlig"] == DBNull.Value || r["SiteName"] == DBNull.Value || r["sta Start"] == DBNull.Value);   // each row of a spiral group too
            dialog.Close();
            Assert.Equal("USSurveyFoot", (string)All(xml, "Imperial").Single().Attribute("linearUnit"));
            // Both parcels are named Lot and Names keeps both, so the writer must neither drop nor
            // rename either of them.
            Assert.Equal(new[] { "Lot", "Lot" }, Names(All(xml, "Parcel")));
            // Boundaries are compared in file order: the outer boundary first, then the hide one.
            Assert.Equal(new[] { "outer", "hide" }, All(One(xml, "Surface", "G"), "Boundary").Select(b => (string)b.Attribute("bndType")));
            // the 2D polyline breakline is left out: the next one keeps its number and all its points
            Assert.Equal(new[] { "1 6", "3 9" }, All(One(xml, "Surface", "G"), "Breakline").Select(b => (string)b.Attribute("desc") + " " + b.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length));
            XElement arc = All(One(xml, "Alignment", "V"), "Curve").Single();
            Assert.Equal("cw", (string)arc.Attribute("rot"));
            // Element needs the namespace, unlike the All helper; rounding to six places absorbs
            // floating-point error in the PI of 0, 1100.
            Assert.Equal(new[] { 0, 1100.0 }, Nums(arc.Element(arc.Name.Namespace + "PI")).Select(v => Math.Round(v, 6)));
            // circular crest and sag, parabolic crest, asymmetric sag (its two lengths): a crest's radius is negative
            Assert.Equal(new[] { "PVI", "CircCurve 50 -1000 200 20", "CircCurve 40 800 400 10", "ParaCurve 60  600 20", "ParaCurve 80  800 10", "PVI" },
                All(One(xml, "Alignment", "V_FG_0"), "ProfAlign").Single().Elements().Select(e => e.Name.LocalName == "PVI" ? "PVI"
                    : e.Name.LocalName + " " + (string)e.Attribute("length") + " " + (string)e.Attribute("radius") + " " + e.Value));
            // a spiral group that is both the first and the last entity of its alignment keeps all its parts
            foreach (string group in new[] { "S", "SS", "SCS", "STS", "SSCSS", "SCSCS" })   // spiral, curve, tangent
                Assert.Equal(group.Select(c => c == 'S' ? "Spiral" : c == 'C' ? "Curve" : "Line"),
                    All(One(xml, "Alignment", group), "CoordGeom").Single().Elements().Select(e => e.Name.LocalName));
            // A Spiral with no spiType attribute passes, since the cast gives null, not an empty
            // string.
            Assert.DoesNotContain(All(xml, "Spiral"), s => (string)s.Attribute("spiType") == "");
            // Every Curve of the CTC alignment must carry a Center child element.
            Assert.All(All(One(xml, "Alignment", "CTC"), "Curve"), c => Assert.NotNull(c.Element(c.Name.Namespace + "Center")));
            // every part of a counter-clockwise alignment turns ccw: the inner spirals of a group, the last spiral after an arc
            Assert.Equal(Enumerable.Repeat("ccw", 8), All(One(xml, "Alignment", "CCW"), "CoordGeom").Single().Elements().Select(e => (string)e.Attribute("rot")));
        }
    }
}
