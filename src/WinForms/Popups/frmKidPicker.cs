/*
 * Fills a popup list with one cell per Kids entry in Items, stacked down the panel. Clicking a
 * cell stores its index in SelectedItem and closes the form.
 */
using System;
using System.Windows.Forms;
using Lanvoza.Core;
using Lanvoza.WinForms.Controls;

namespace Lanvoza.WinForms.Popups
{
    public class frmKidPicker : frmBaseListView
    {
        private System.ComponentModel.IContainer components;

        public frmKidPicker()
        {
            InitializeComponent();
        }


        protected override void BuildList()
        {
            // The cell is declared outside the loop so the last one can size the panel. If Items
            // is empty it stays null and the panel keeps its designer size.
            cellKid c = null;
            var top = 1;
            var which = 0;
            foreach (Kids k in Items)
            {
                c = new cellKid();
                c.StudentName = k.FullName;
                c.SchoolName = k.SchoolIdentifier;
                c.Location = new System.Drawing.Point(0, top);
                // The Tag holds the zero-based position as a string, so it counts 0, 1, 2 in list
                // order.
                c.Tag = which.ToString();
                c.ItemClicked += new ItemClickDelegate(item_clicked);
                pnl.Controls.Add(c);

                // Cells stack with a one-pixel gap; 30-pixel cells sit at 1, 32 and 63, leaving
                // top at 94 for the panel height.
                top = top + c.Height + 1;
                which++;
            }
            if (c != null)
            {
                _cellWidth = c.Width;
                _cellHeight = c.Height;
                pnl.Size = new System.Drawing.Size(c.Width, top);
            }
        }

        /// <summary>
        /// The section argument is ignored. Only index is kept.
        /// </summary>
        void item_clicked(Int32 section, Int32 index)
        {
            SelectedItem = index;
            // SelectedItem is set before the form closes, so the caller reads the chosen index
            // after it closes.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // pnl
            // 
            this.pnl.Size = new System.Drawing.Size(219, 290);
            // 
            // frmKidPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.ClientSize = new System.Drawing.Size(228, 328);
            this.Name = "frmKidPicker";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
        }
    }
}
