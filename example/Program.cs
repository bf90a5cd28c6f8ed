/*
 * Starts the kid picker over a data folder and a JSON array of kid rows. Each row is imported
 * through Kids, and the board is loaded again so KidList holds the new kids. The full name of the
 * kid picked is printed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Lanvoza.Core;
using Lanvoza.WinForms.Popups;
using Newtonsoft.Json.Linq;

namespace Lanvoza.Example
{
    /// <summary>Shows the kid picker: Lanvoza.Example.exe [data folder] [kids JSON file].</summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            MessageBoard.LoadMessageBoard(args[0]);
            foreach (JObject row in JArray.Parse(File.ReadAllText(args[1])))
                new Kids().Import(row);
            // The second load runs Kids.List() again, so KidList includes the rows imported just
            // above.
            MessageBoard.LoadMessageBoard(args[0]);

            frmKidPicker picker = new frmKidPicker();
            picker.Items = MessageBoard.KidList;
            Application.Run(picker);
            // SelectedItem stays -1 when the picker closes without a click, so nothing is printed.
            if (picker.SelectedItem >= 0)
                Console.WriteLine(((Kids)MessageBoard.KidList[picker.SelectedItem]).FullName);
        }
    }
}
