/*
 * Runs one full import of the shared import.xml into an empty drawing through the dialog's own
 * handlers, then reads the created objects back one by one. The dialog must be shown before
 * readHeXML and before the import click. The file name is also set on its OpenFileDialog field
 * before reading. Civil.Answering answers every message box with OK and collects its texts, so an
 * empty list means no message appeared.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Xunit;

namespace PelsaTia.Tests
{
    public class ImportTests
    {
        [Fact]
        public void Import_writes_the_checked_objects_of_a_file_into_the_drawing()
        {
            Civil.Open(null);
            importHeXML dialog = null;
            var msgs = Civil.Answering(DialogResult.OK, () => dialog = Civil.Show(new importHeXML()));
            Assert.Empty(msgs);
            string file = Civil.Data("import.xml");
            Civil.Field<OpenFileDialog>(dialog, "openFileDialog1").FileName = file;
            Assert.Empty(Civil.Answering(DialogResult.OK, () => Civil.Call(dialog, "readHeXML", file)));
            // Top-level branches are compared after sorting, so the order in which the tree builds
            // them does not matter.
            Assert.Equal(new[] { "Points", "Point Groups", "Parcels", "Surfaces", "Lines" }.OrderBy(s => s),
                Civil.Tree(dialog).Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(s => s));

            // Every node, top-level and nested, is checked, so the single report that follows
            // covers all five branches.
            Civil.Check(dialog, n => true);
            var report = Civil.Answering(DialogResult.OK, () => Civil.Call(dialog, "TSB_importHeXML_Click", null, System.EventArgs.Empty));
            Assert.Contains("Protocol Import HeXML", Assert.Single(report));
            dialog.Close();

            CivilDocument civil = CivilApplication.ActiveDocument;
            CogoPoint[] points = civil.CogoPoints.Cast<ObjectId>().Select(id => (CogoPoint)id.GetObject(OpenMode.ForRead)).ToArray();
            Assert.Equal(new[] { "P1", "P2", "P3", "P4", "P5" }, points.Select(p => p.PointName).OrderBy(s => s));
            CogoPoint p1 = points.Single(p => p.PointName == "P1");
            Assert.Equal(new[] { 1000.0, 2000.0, 100.0 }, new[] { p1.Easting, p1.Northing, p1.Elevation });
            Assert.Equal("Oak tree", p1.RawDescription);
            Assert.Contains(p1.Hyperlinks, h => h.Name.EndsWith("P1.jpg"));
            PointGroup trees = civil.PointGroups.Cast<ObjectId>().Select(id => (PointGroup)id.GetObject(OpenMode.ForRead)).Single(g => g.Name == "Trees");
            Assert.True(trees.ContainsPoint(p1.PointNumber));
            // P5 carries no group, so Trees must leave it out, which matches what ReaderTests
            // checks for the same file.
            Assert.False(trees.ContainsPoint(points.Single(p => p.PointName == "P5").PointNumber));

            Site site = ReaderTests.Objs<Site>(civil.GetSiteIds()).Single(s => s.Name == "Site 1");
            Parcel lot = ReaderTests.Objs<Parcel>(site.GetParcelIds()).Single();
            Assert.Equal("Lot 1", lot.Name);
            // The expected area is 200 plus the segment term 25·(π/2−1) that a quarter arc of
            // radius √50 adds. ReaderTests.Curve_direction_sets_the_arc_bulge traces this term.
            Assert.Equal(200 + 25 * (System.Math.PI / 2 - 1), lot.Area, 6);
            TinSurface ground = ReaderTests.Objs<TinSurface>(civil.GetSurfaceIds()).Single(s => s.Name == "Ground");
            // Five points give four triangles here.
            Assert.Equal(new[] { 5, 4 }, new[] { ground.GetPoints().Count, ground.GetTriangles().Count });
            Assert.Equal(3, Assert.Single(ground.Breaklines).Entities.Cast<Polyline3d>().Single().Vertices.Count);
            Assert.Equal(SurfaceBoundaryType.Outer, Assert.Single(ground.Boundaries).BoundaryType);
            var fence = civil.SurveyProjects.Single(p => p.Name == "Alrinor Import").Figures.Single();
            Assert.Equal("FENCE", fence.Name);
            Assert.True(fence.IsInDrawing);
            // The fence's first and last nodes are compared in X, Y, Z order; the first equals
            // P1's easting, northing and elevation.
            Assert.Equal(new[] { 1000.0, 2000, 100, 1030, 2010, 100.4 }, new[] { fence.Nodes[0], fence.Nodes.Last() }.SelectMany(n => new[] { n.X, n.Y, n.Z }));
        }
    }
}
