/*
 * Load turns a list into nodes whose Tag holds each object. Get_CheckedHeXMLObjects reads the
 * check marks back from the same three levels: branch, object and profile. Reading also writes
 * each profile node's state into that profile's IsSelected, so it changes the profile objects
 * themselves.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PelsaTiaLinkNet.Objects;

namespace PelsaTiaLinkGUI.UserControls
{
    // Baum der HeXML-/Civil-Objekte: ein Ast je Objektart, Längsprofile unter ihrer Achse
    public class uc_HeXML_DetailTreeview : UserControl
    {
        private TreeView treeView1;

        public uc_HeXML_DetailTreeview()
        {
            InitializeComponent();
        }

        public bool CheckBoxes
        {
            get { return treeView1.CheckBoxes; }
            set { treeView1.CheckBoxes = value; }
        }

        /// <summary>
        /// The new modifier hides UserControl's Load event. A null list leaves the tree empty. Each
        /// entry must be an HeXML_Object, or the cast for the node text throws.
        /// </summary>
        public new void Load(List<object> objects)
        {
            Clear();
            if (objects == null)
                return;
            // Keyed by branch text, so objects of one kind share a branch. Branches appear in the
            // order in which their first object appears.
            Dictionary<string, TreeNode> branches = new Dictionary<string, TreeNode>();
            foreach (object obj in objects)
            {
                string kind = BranchName(obj);
                TreeNode branch;
                if (!branches.TryGetValue(kind, out branch))
                {
                    branch = treeView1.Nodes.Add(kind);
                    branches.Add(kind, branch);
                }
                TreeNode node = branch.Nodes.Add(((HeXML_Object)obj).Description_Name);
                node.Tag = obj;
                HeXML_Alignment alig = obj as HeXML_Alignment;
                if (alig != null && alig.Profiles != null)
                    foreach (HeXML_Profile prof in alig.Profiles)
                        node.Nodes.Add(prof.Description_Name).Tag = prof;
            }
        }

        public List<object> Get_CheckedHeXMLObjects()
        {
            List<object> checkedObjs = new List<object>();
            foreach (TreeNode branch in treeView1.Nodes)
            {
                foreach (TreeNode node in branch.Nodes)
                {
                    bool profChecked = false;
                    foreach (TreeNode profNode in node.Nodes)
                    {
                        ((HeXML_Profile)profNode.Tag).IsSelected = profNode.Checked;
                        profChecked |= profNode.Checked;
                    }
                    // eine Achse mit angehaktem Längsprofil wird mit exportiert
                    if (node.Checked || profChecked)
                        checkedObjs.Add(node.Tag);
                }
            }
            return checkedObjs;
        }

        public void Clear()
        {
            treeView1.Nodes.Clear();
        }

        private static string BranchName(object obj)
        {
            if (obj is HeXML_Point) return "Points";
            if (obj is HeXML_PointGroup) return "Point Groups";
            if (obj is HeXML_Area) return "Parcels";
            if (obj is HeXML_Surface) return "Surfaces";
            if (obj is HeXML_Line) return "Lines";
            if (obj is HeXML_Alignment) return "Alignments";
            if (obj is HeXML_Corridor) return "Corridors";
            // Any other type gets a branch named after its class, for example an HeXML_Profile
            // passed in directly.
            return obj.GetType().Name;
        }

        // Ast angehakt -> seine Objekte angehakt
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting child.Checked raises this handler again for each child. A child has a
            // parent, so it stops here. The cascade therefore stays one level deep, and an
            // alignment's profiles keep their state.
            if (e.Node.Parent == null)
                foreach (TreeNode child in e.Node.Nodes)
                    child.Checked = e.Node.Checked;
        }

        private void InitializeComponent()
        {
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
            this.Controls.Add(this.treeView1);
            this.Name = "uc_HeXML_DetailTreeview";
            this.Size = new System.Drawing.Size(408, 433);
            this.ResumeLayout(false);
        }
    }
}
