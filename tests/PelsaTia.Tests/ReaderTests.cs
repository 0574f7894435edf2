/*
 * Checks what HeXMLReader parses from LandXML and what the import then writes: units, point
 * groups, curve direction, surface boundaries and breaklines, and empty or broken files. Most
 * tests build a small file with Xml and assert on the reader's output. They then push the same
 * file through Import into a fresh drawing and read the objects back with Objs. ImportTests and
 * TreeTests reuse these internal helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.Settings;
using PelsaTiaLinkNet.Objects;
using Xunit;

namespace PelsaTia.Tests
{
    public class ReaderTests
    {
        /// <summary>
        /// Wraps body in a LandXML 1.2 root and writes it to a new temporary file. The default
        /// header is metric metres; an empty units string leaves the header out.
        /// </summary>
        internal static string Xml(string body, string units = "<Units><Metric linearUnit=\"meter\"/></Units>")
        {
            string f = Path.GetTempFileName();
            File.WriteAllText(f, "<?xml version=\"1.0\"?><LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\">" + units + body + "</LandXML>");
            return f;
        }

        // new drawing, import dialog: open file, check, import; returns modal texts
        internal static List<string> Import(string file, Func<TreeNode, bool> which, DrawingUnitType units = DrawingUnitType.Meters)
        {
            Civil.Open(null);
            // The unit is set on the new drawing before the import runs, so coordinates are
            // converted into it.
            CivilApplication.ActiveDocument.Settings.DrawingSettings.UnitZoneSettings.DrawingUnits = units;
            importHeXML dialog = null;
            // All steps share one Answering call, so each message box from reading or importing is
            // answered OK and its texts are returned in order.
            var texts = Civil.Answering(DialogResult.OK, () =>
            {
                dialog = Civil.Show(new importHeXML());
                Civil.Field<OpenFileDialog>(dialog, "openFileDialog1").FileName = file;
                Civil.Call(dialog, "readHeXML", file);
                Civil.Check(dialog, which);
                Civil.Call(dialog, "TSB_importHeXML_Click", null, EventArgs.Empty);
            });
            dialog.Close();
            return texts;
        }

        /// <summary>
        /// Only objects of type T are kept, so ids of other kinds are skipped instead of failing a
        /// cast.
        /// </summary>
        internal static List<T> Objs<T>(IEnumerable ids) => ids.Cast<ObjectId>().Select(i => i.GetObject(OpenMode.ForRead)).OfType<T>().ToList();

        [Theory]
        [InlineData("<Units><Imperial linearUnit=\"foot\" areaUnit=\"squareFoot\"/></Units>", "foot", "Point: P1  E=304.800 N=609.600 H=30.480")]
        [InlineData("", "", "Point: P1")]
        public void Units_header_is_read_and_sets_the_conversion(string units, string linear, string line)
        {
            // The point text is read northing first. In feet, easting 1000 becomes 304.800 m,
            // northing 2000 becomes 609.600 m and height 100 becomes 30.480 m.
            string file = Xml("<CgPoints><CgPoint name=\"P1\">2000 1000 100</CgPoint></CgPoints>", units);
            new HeXMLReader(file).ReadLandXMLHeader(out LandXML_Header head);
            Assert.Equal(linear, head.Units_linearUnit);
            string report = Assert.Single(Import(file, n => true));
            // Carriage returns are stripped and both sides end in a newline, so the expected text
            // must fill a whole line. Without a Units header, that line is the bare name with no
            // coordinates.
            Assert.Contains(line + "\n", report.Replace("\r", "") + "\n");
        }

        [Fact]
        public void Points_without_group_stay_out_of_the_checked_groups()
        {
            string file = Civil.Data("import.xml");
            new HeXMLReader(file).ReadPointsLandXML(out List<string> groups, out _, out List<string> noGroup);
            Assert.Equal(new[] { "Trees", "Control" }, groups);
            Assert.Equal(new[] { "P5" }, noGroup);
            // Only the Trees node is checked, so just that group's points arrive, and Trees is the
            // only group besides the default all-points group.
            Import(file, n => n.Text == "Trees");
            var points = Objs<CogoPoint>(CivilApplication.ActiveDocument.CogoPoints);
            Assert.Equal(new[] { "P1", "P2" }, points.Select(p => p.PointName).OrderBy(s => s));
            PointGroup trees = Objs<PointGroup>(CivilApplication.ActiveDocument.PointGroups).Single(g => g.Name != "_All Points");
            Assert.Equal("Trees", trees.Name);
            Assert.All(points, p => Assert.True(trees.ContainsPoint(p.PointNumber)));
        }

        [Theory]
        [InlineData("ccw", "5 5", 1)]
        [InlineData("cw", "5 15", -1)]
        public void Curve_direction_sets_the_arc_bulge(string rot, string center, int sign)
        {
            // Start and end lie √50 from either centre and a quarter turn apart, so the arc length
            // is √50·π/2.
            string curve = "<Curve rot=\"" + rot + "\"><Start>0 10 1</Start><Center>" + center + "</Center><End>10 10 2</End></Curve>";
            string file = Xml("<Parcels name=\"S\"><Parcel name=\"L\"><CoordGeom><Line><Start>0 0</Start><End>0 10</End></Line>" + curve +
                "<Line><Start>10 10</Start><End>10 0</End></Line><Line><Start>10 0</Start><End>0 0</End></Line></CoordGeom></Parcel></Parcels>" +
                "<PlanFeatures><PlanFeature name=\"F\"><CoordGeom>" + curve + "</CoordGeom></PlanFeature></PlanFeatures>");
            // Row 1 of table L is the curve, the second element of the parcel's CoordGeom.
            var row = new HeXMLReader(file).ReadParcelsLandXML()[0].Tables["L"].Rows[1];
            Assert.Equal(rot, row["rot"]);
            Assert.Equal(Math.Sqrt(50) * Math.PI / 2, (double)row["length"], 6);
            Import(file, n => true);
            CivilDocument civil = CivilApplication.ActiveDocument;
            Site site = Objs<Site>(civil.GetSiteIds()).Single(s => s.Name == "S");
            // The square gives 100. The ccw arc bulges out and adds the segment r²/2·(θ−sinθ),
            // with r²=50 and θ=π/2, giving 25·(π/2−1). The cw arc around the other centre bows in
            // and subtracts the same amount.
            Assert.Equal(100 + sign * 25 * (Math.PI / 2 - 1), Objs<Parcel>(site.GetParcelIds()).Single().Area, 6);
            var figure = civil.SurveyProjects.Single(p => p.Name == "Alrinor Import").Figures.Single();
            // Node 1 carries bulge tan(θ/4) = tan(π/8) for the quarter arc, negated when it runs
            // clockwise.
            Assert.Equal(sign * Math.Tan(Math.PI / 8), figure.Nodes[1].Bulge, 6);
        }

        [Fact]
        public void Breaklines_and_outer_and_void_boundaries_reach_the_surface()
        {
            string surface = "<SourceData><Boundaries><Boundary bndType=\"outer\"><PntList3D>0 0 1 0 20 1 20 20 2 20 0 2</PntList3D></Boundary>" +
                "<Boundary bndType=\"void\"><PntList3D>9 9 0 9 11 0 11 11 0 11 9 0</PntList3D></Boundary></Boundaries>" +
                "<Breaklines><Breakline desc=\"Edge\"><PntList3D>0 0 1 10 10 3 20 20 2</PntList3D></Breakline></Breaklines></SourceData><Definition surfType=\"TIN\">" +
                "<Pnts><P id=\"1\">0 0 1</P><P id=\"2\">0 20 1</P><P id=\"3\">20 20 2</P><P id=\"4\">20 0 2</P><P id=\"5\">10 10 3</P></Pnts></Definition></Surface>";
            // S1 comes by ImportXML, S2 from the reader's tables
            string file = Xml("<Surfaces><Surface name=\"S1\">" + surface + "<Surface name=\"S2\">" + surface + "</Surfaces>");
            new HeXMLReader(file).ReadSurfacesLandXML(out _, out _, out _, out _, out List<Hashtable>[] brk, out List<string> typ);
            // Each surface yields its two boundary types in file order, and a void boundary comes
            // back as hide.
            Assert.Equal(new[] { "outer", "hide", "outer", "hide" }, typ);
            Assert.Equal(new object[] { "Edge", 3 }, new object[] { brk[1][0][1], brk[1][0].Count - 1 });
            Import(file, n => true);
            var surfaces = Objs<TinSurface>(CivilApplication.ActiveDocument.GetSurfaceIds());
            Assert.Equal(new[] { "S1", "S2" }, surfaces.Select(s => s.Name));
            Assert.All(surfaces, s =>
            {
                Assert.Equal(5, s.GetPoints().Count);
                // Both surfaces get Outer then Hide, whichever path created them.
                Assert.Equal(new[] { SurfaceBoundaryType.Outer, SurfaceBoundaryType.Hide }, s.Boundaries.Select(b => b.BoundaryType).ToArray());
                Assert.Equal("Edge", Assert.Single(s.Breaklines).Name);
            });
        }

        [Theory]
        [InlineData(null)]
        [InlineData("<LandXML><CgPoints>")]
        public void A_file_without_objects_or_unreadable_gives_its_message(string broken)
        {
            // null takes the shipped empty.xml; any other value is written raw to a temporary
            // file, here truncated XML.
            string file = broken == null ? Civil.Data("empty.xml") : Path.GetTempFileName();
            if (broken != null) File.WriteAllText(file, broken);
            Civil.Open(null);
            importHeXML dialog = null;
            var texts = Civil.Answering(DialogResult.OK, () =>
            {
                dialog = Civil.Show(new importHeXML());
                // A valid file is read first, so the tree and import button start filled; the
                // later asserts show that a bad read clears them.
                Civil.Call(dialog, "readHeXML", Civil.Data("import.xml"));
            });
            Assert.Empty(texts);
            texts = Civil.Answering(DialogResult.OK, () => Civil.Call(dialog, "readHeXML", file));
            // The empty file gives only the no-objects message, while the unreadable one gives one
            // more message before it.
            Assert.Equal(broken == null ? 1 : 2, texts.Count);
            Assert.Contains("There is no Objects to import like Points, Parcels,Surfaces and Lines", texts.Last());
            Assert.Empty(Civil.Tree(dialog).Nodes);
            Assert.False(Civil.Field<ToolStripButton>(dialog, "TSB_importHeXML").Enabled);
            dialog.Close();
            Assert.Equal(0, CivilApplication.ActiveDocument.CogoPoints.Count);
        }
    }
}
