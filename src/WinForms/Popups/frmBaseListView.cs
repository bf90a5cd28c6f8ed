using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lanvoza.WinForms.Popups
{
    /// <summary>A popup that lists Items as cells in a panel; a click on a cell picks it.</summary>
    public class frmBaseListView : Form
    {
        protected Panel pnl;
        protected int _cellWidth;
        protected int _cellHeight;

        public frmBaseListView()
        {
            InitializeComponent();
            SelectedItem = -1;
        }

        /// <summary>The objects to list.</summary>
        public List<object> Items { get; set; }

        /// <summary>The index of the item picked, -1 until a cell is clicked.</summary>
        public int SelectedItem { get; set; }

        /// <summary>Fill pnl with a cell for each of the Items.</summary>
        protected virtual void BuildList() { }

        void frmBaseListView_Load(object sender, EventArgs e)
        {
            BuildList();
        }

        private void InitializeComponent()
        {
            this.pnl = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnl
            // 
            this.pnl.Location = new System.Drawing.Point(4, 4);
            this.pnl.Name = "pnl";
            // 
            // frmBaseListView
            // 
            this.Controls.Add(this.pnl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmBaseListView";
            this.Load += new System.EventHandler(this.frmBaseListView_Load);
            this.ResumeLayout(false);
        }
    }
}
