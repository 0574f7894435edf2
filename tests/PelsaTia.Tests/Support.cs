// Test helpers: a drawing of the Civil 3D stand-in opened as the host opens it, the plug-in's dialogs driven
// through their own handlers, and modal windows (reports, message boxes) answered from a WinForms timer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelsaTia.Tests
{
    static class Civil
    {
        public static string Bin => Path.GetDirectoryName(typeof(Civil).Assembly.Location);
        public static string Data(string name) => Path.Combine(Bin, "data", name);
        public static string SampleDrawing => Data("sample.dwg.xml");

        /// <summary>Opens a drawing (an empty one for null) with its COM application, as the host does.</summary>
        public static void Open(string drawing) => Civil3DHost.Host.Open(drawing);

        public static object Call(object o, string method, params object[] args)
        {
            // Unwraps the reflection wrapper so assertions see the method's own exception type.
            try { return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

        /// <summary>Shows the dialog as the command does, without blocking: its Load and Shown handlers run.</summary>
        public static T Show<T>(T form) where T : Form
        {
            form.Show();
            // Pumps the queued messages so Load and Shown have run before the test touches the
            // form.
            Application.DoEvents();
            return form;
        }

        /// <summary>The tree of the dialog's uc_HeXML_DetailTreeview; Check sets its check boxes.</summary>
        public static TreeView Tree(Form dialog) =>
            Field<Control>(dialog, "uc_HeXML_DetailTreeview1").Controls.OfType<TreeView>().Single();

        public static void Check(Form dialog, Func<TreeNode, bool> which)
        {
            // Every node, parents included, is set to the predicate's value, so nodes it rejects
            // are unchecked.
            foreach (TreeNode n in All(Tree(dialog).Nodes))
                n.Checked = which(n);
        }

        /// <summary>
        /// Depth-first pre-order: each node comes before its children.
        /// </summary>
        public static IEnumerable<TreeNode> All(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        /// <summary>Runs the action; every modal window it opens is answered with the result and its texts are returned.</summary>
        public static List<string> Answering(DialogResult result, Action action) => Answering(f => result, action);

        public static List<string> Answering(Func<Form, DialogResult> answer, Action action)
        {
            List<string> seen = new List<string>();
            // Each modal form is answered only once. A form still closing on a later tick is not
            // answered or recorded again.
            HashSet<Form> done = new HashSet<Form>();
            // A WinForms timer ticks on the UI thread, so it fires inside the modal loop that
            // blocks action(). Disposing it once action returns stops answering.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Snapshot the open forms first, because setting DialogResult closes a form
                    // and changes Application.OpenForms.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        if (f.Modal && done.Add(f))
                        {
                            seen.Add(Texts(f));
                            f.DialogResult = answer(f);
                        }
                };
                timer.Start();
                action();
            }
            return seen;
        }

        /// <summary>
        /// Message texts may sit in private string fields rather than Text, so those fields are
        /// included. Child controls are walked recursively, and everything is joined with newlines.
        /// </summary>
        static string Texts(Control c)
        {
            IEnumerable<string> fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(c));
            return string.Join("\n", new[] { c.Text }.Concat(fields).Concat(c.Controls.Cast<Control>().Select(Texts)));
        }
    }
}
