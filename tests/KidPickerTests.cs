/*
 * Checks that the kid picker lays out one cell per kid in a single panel, and that clicking a
 * cell's name label records that kid's index and hides the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lanvoza.Core;
using Lanvoza.WinForms.Controls;
using Lanvoza.WinForms.Popups;
using Xunit;

namespace Lanvoza.Tests
{
    public class KidPickerTests : DataTest
    {
        /// <summary>
        /// Items are assigned before Show, and Single fails the test unless the form holds exactly
        /// one Panel.
        /// </summary>
        private static Panel Show(frmKidPicker picker, List<object> items)
        {
            picker.Items = items;
            picker.Show();
            return (picker.Controls.OfType<Panel>().Single());
        }

        [Fact]
        public void PickerListsTheKidsAndAClickPicksOne()
        {
            foreach (var kid in new[] { new { StudentID = 1, SchoolIdentifier = "A", FirstName = "Ann", LastName = "Ash" },
                                         new { StudentID = 2, SchoolIdentifier = "A", FirstName = "Ben", LastName = "Birch" },
                                         new { StudentID = 3, SchoolIdentifier = "B", FirstName = "Cat", LastName = "Cole" } })
                new Kids().Import(Row(kid));
            using (frmKidPicker picker = new frmKidPicker())
            {
                Panel pnl = Show(picker, Kids.List());
                var cells = pnl.Controls.OfType<cellKid>().ToList();
                // Cells are stacked 31 pixels apart from a top of 1, so the third sits at 63 and
                // the panel height of 94 is 63 plus 31.
                Assert.Equal(new[] { 1, 32, 63 }, cells.Select(c => c.Top));
                Assert.Equal(new[] { "Ann Ash", "Ben Birch", "Cat Cole" }, cells.Select(c => c.StudentName));
                Assert.Equal(new[] { "A", "A", "B" }, cells.Select(c => c.SchoolName));
                Assert.Equal(94, pnl.Height);
                Assert.Equal(-1, picker.SelectedItem);

                Label name = cells[1].Controls.OfType<Label>().First();
                // OnClick is protected, so reflection raises the click on the second cell's label
                // directly, with no mouse input.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(name, new object[] { EventArgs.Empty });

                Assert.Equal(1, picker.SelectedItem);
                Assert.False(picker.Visible);
            }
        }

        [Fact]
        public void EmptyPickerKeepsItsPanelSize()
        {
            // With no items, the panel keeps its 219 by 290 size instead of shrinking to fit.
            using (frmKidPicker picker = new frmKidPicker())
                Assert.Equal(new System.Drawing.Size(219, 290), Show(picker, new List<object>()).Size);
        }
    }
}
