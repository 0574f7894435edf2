/*
 * Exercises the detail tree control on its own inside a plain form, then the unit conversion shown
 * in the import report.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Civil.Settings;
using PelsaTiaLinkGUI.UserControls;
using PelsaTiaLinkNet.Objects;
using Xunit;

namespace PelsaTia.Tests
{
    public class TreeTests
    {
        [Fact]
        public void Tree_gives_back_exactly_the_checked_objects_and_profiles()
        {
            var groups = new[] { "A", "B", "C" }.Select(n => new HeXML_PointGroup { Description_Name = n }).ToList();
            var road = new HeXML_Alignment { Description_Name = "Road" };
            road.Profiles.Add(new HeXML_Profile { Description_Name = "Road EG" });
            road.Profiles.Add(new HeXML_Profile { Description_Name = "Road FG" });
            var tree = new uc_HeXML_DetailTreeview { Dock = DockStyle.Fill };
            using (Form form = Civil.Show(new Form { Controls = { tree } }))
            {
                tree.CheckBoxes = true;
                tree.Load(groups.Cast<object>().Concat(new object[] { road }).ToList());
                TreeView view = tree.Controls.OfType<TreeView>().Single();
                Assert.Equal("Point Groups A B C Alignments Road Road EG Road FG", string.Join(" ", Civil.All(view.Nodes).Select(n => n.Text)));
                foreach (TreeNode n in Civil.All(view.Nodes))
                    n.Checked = new[] { "A", "C", "Road FG" }.Contains(n.Text);
                // Road is returned because one of its profiles is checked, though its own node is
                // not. Each profile's IsSelected follows its box.
                Assert.Equal(new object[] { groups[0], groups[2], road }, tree.Get_CheckedHeXMLObjects());
                Assert.Equal(new[] { false, true }, road.Profiles.Select(p => p.IsSelected));

                // Checking the Point Groups branch node brings in B too. Unchecking Road FG, the
                // only checked profile, drops Road and clears that profile's selection.
                view.Nodes[0].Checked = true;
                view.Nodes[1].Nodes[0].Nodes[1].Checked = false;
                Assert.Equal(groups.Cast<object>(), tree.Get_CheckedHeXMLObjects());
                Assert.False(road.Profiles[1].IsSelected);
            }
        }

        [Fact]
        public void Import_report_converts_a_metre_file_into_a_feet_drawing()
        {
            // import.xml holds P1 at 1000, 2000, 100 m. A feet drawing divides each by 0.3048, so
            // 1000 m becomes 3280.840 ft.
            var texts = ReaderTests.Import(Civil.Data("import.xml"), n => n.Text == "P1", DrawingUnitType.Feet);
            Assert.Contains("Point: P1  E=3280.840 N=6561.680 H=328.084", Assert.Single(texts));
        }
    }
}
