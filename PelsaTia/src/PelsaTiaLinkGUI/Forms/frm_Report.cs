/*
 * Shows a read-only text protocol. Each FillTextBox overload turns its input into lines and calls
 * Fill. Fill sets the window caption and puts the same title as the first line above the others,
 * so the caption and the first line always match.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PelsaTiaLinkNet.Objects;

namespace PelsaTiaLinkGUI.Forms
{
    // Protokoll nach Import / Export: OK -> DialogResult.OK, Cancel oder Schliessen -> Cancel
    public class frm_Report : Form
    {
        private TextBox textBox1;
        private Button btnOK;
        private Button btnCancel;

        public frm_Report()
        {
            InitializeComponent();
        }

        public void FillTextBox(List<object> objects, string title)
        {
            List<string> lines = new List<string>();
            // Each entry must be an HeXML_Object, or the cast throws. For example, a point named
            // P1 becomes "Point: P1".
            foreach (object obj in objects)
                lines.Add(obj.GetType().Name.Replace("HeXML_", "") + ": " + ((HeXML_Object)obj).Description_Name);
            Fill(title, lines);
        }

        public void FillTextBox(HeXML_Details details, string title)
        {
            Fill(title, details.Lines);
        }

        private void Fill(string title, List<string> lines)
        {
            Text = title;
            List<string> all = new List<string> { title };
            all.AddRange(lines);
            textBox1.Lines = all.ToArray();
        }

        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.textBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBox1.Location = new System.Drawing.Point(12, 12);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.WordWrap = false;
            this.textBox1.Size = new System.Drawing.Size(460, 380);
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(316, 402);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(397, 402);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(484, 437);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.Name = "frm_Report";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Protocol";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
