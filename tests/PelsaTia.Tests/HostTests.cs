/*
 * Drives the plug-in the way the host runs it. A drawing is opened, the plug-in is loaded from the
 * test output folder, and its command is run through the host prompt. The modal dialog that opens
 * is worked inside the Civil.Answering callback and then cancelled. Further tests cover the
 * dialogs with no Civil 3D application and the help file shipped beside the assembly.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Civil3DHost;
using Xunit;

namespace PelsaTia.Tests
{
    public class HostTests
    {
        [Fact]
        public void Host_runs_LE_from_its_prompt_and_the_dialog_reads_the_drawing()
        {
            Host.Open(Civil.SampleDrawing);
            Host.Load(Civil.Bin);
            Assert.Contains("LI", Host.Commands.Keys);
            string[] branches = null;
            // Run blocks while the dialog is modal, so the tree must be read inside the answer
            // callback. Returning Cancel closes the dialog, and branches is filled only once that
            // callback has run.
            Civil.Answering(form =>
            {
                Civil.Call(form, "TSB_ReadCivilObjs_Click", null, System.EventArgs.Empty);
                branches = Civil.Tree(form).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                return DialogResult.Cancel;
            }, () => Assert.True(Host.Run("le")));
            Assert.Contains("Surfaces", branches);
            Assert.Contains("Alignments", branches);
            // An unknown command still makes Run return true, while QUIT makes it return false.
            Assert.True(Host.Run("NOSUCH"));
            Assert.False(Host.Run("QUIT"));
        }

        [Fact]
        public void Dialogs_outside_Civil3D_say_so_and_disable_their_buttons()
        {
            Civil.Open(null);
            Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication = null;
            foreach (Form dialog in new Form[] { new importHeXML(), new exportHexML() })
            {
                var messages = Civil.Answering(DialogResult.OK, () => Civil.Show(dialog));
                Assert.Contains(messages, m => m.Contains("runs only on AutoCAD Civil 3D"));
                Assert.DoesNotContain(Civil.Field<ToolStrip>(dialog, "toolStrip1").Items.Cast<ToolStripItem>(), b => b.Enabled);
                dialog.Close();
            }
        }

        [Fact]
        public void Help_file_beside_the_plugin_holds_both_dialog_topics()
        {
            string chm = Path.Combine(Path.GetDirectoryName(typeof(importHeXML).Assembly.Location), "PelsaTiaLink.chm");
            // Decoding the bytes as ASCII is enough to find each dialog's help keyword as plain
            // text inside the compiled help file.
            string content = Encoding.ASCII.GetString(File.ReadAllBytes(chm));
            foreach (Form dialog in new Form[] { new importHeXML(), new exportHexML() })
            {
                HelpProvider help = Civil.Field<HelpProvider>(dialog, "helpProvider1");
                Assert.EndsWith("PelsaTiaLink.chm", help.HelpNamespace);
                Assert.Contains(help.GetHelpKeyword(dialog), content);
            }
        }
    }
}
