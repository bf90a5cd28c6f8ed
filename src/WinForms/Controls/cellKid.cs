/*
 * A two-label cell that shows a kid and a school. A click on either label or on the cell reports
 * section 0 and the index kept as text in Tag.
 */
using System;
using System.Windows.Forms;

namespace Lanvoza.WinForms.Controls
{
    /// <summary>One kid in the kid picker: the kid's name over the school's. Its Tag holds its index as text.</summary>
    public class cellKid : UserControl
    {
        private Label lblStudentName;
        private Label lblSchoolName;

        public event ItemClickDelegate ItemClicked;

        public cellKid()
        {
            InitializeComponent();
        }

        public string StudentName
        {
            get { return (lblStudentName.Text); }
            set { lblStudentName.Text = value; }
        }

        public string SchoolName
        {
            get { return (lblSchoolName.Text); }
            set { lblSchoolName.Text = value; }
        }

        void cell_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null)
                ItemClicked(0, Int32.Parse((string)Tag));
        }

        private void InitializeComponent()
        {
            this.lblStudentName = new System.Windows.Forms.Label();
            this.lblSchoolName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblStudentName
            // 
            this.lblStudentName.Location = new System.Drawing.Point(4, 1);
            this.lblStudentName.Name = "lblStudentName";
            this.lblStudentName.Size = new System.Drawing.Size(211, 15);
            this.lblStudentName.Click += new System.EventHandler(this.cell_Click);
            // 
            // lblSchoolName
            // 
            this.lblSchoolName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.lblSchoolName.Location = new System.Drawing.Point(4, 16);
            this.lblSchoolName.Name = "lblSchoolName";
            this.lblSchoolName.Size = new System.Drawing.Size(211, 13);
            this.lblSchoolName.Click += new System.EventHandler(this.cell_Click);
            // 
            // cellKid
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblStudentName);
            this.Controls.Add(this.lblSchoolName);
            this.Name = "cellKid";
            this.Size = new System.Drawing.Size(219, 30);
            this.Click += new System.EventHandler(this.cell_Click);
            this.ResumeLayout(false);
        }
    }
}
