// The host program: a plain stand-in for Excel, which cannot run here. It opens one workbook with one
// worksheet, loads the UC2CT add-in as Excel does, then reads what the user does, one command a line
// (README.md). Dialogs and message boxes are UC2CT's own WinForms ones: they need a display.
using System;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools.Ribbon;

namespace ExcelHost
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            var application = new Application();
            var sheet = (Worksheet)application.ActiveSheet;
            var addIn = new UC2CT.ThisAddIn(new ApplicationFactory(application), null);
            var controls = addIn.Load().SelectMany(ribbon => ribbon.Controls).ToList();

            Console.WriteLine("Excel (stand-in): click, choose, edit, select, type, show, quit");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                var words = line.Trim().Split(new[] { ' ' }, 3);
                try
                {
                    switch (words[0])
                    {
                        case "click":
                            var button = (RibbonButton)controls.Single(control => control.Name == words[1]);
                            if (!button.Enabled)
                            {
                                Console.WriteLine(words[1] + " is disabled.");
                                break;
                            }
                            button.PerformClick();
                            break;
                        case "choose":
                            ((RibbonDropDown)controls.Single(control => control.Name == words[1])).Choose(words[2]);
                            break;
                        case "edit":
                            ((RibbonEditBox)controls.Single(control => control.Name == words[1])).EnterText(words.Length > 2 ? words[2] : "");
                            break;
                        case "select":
                            application.Union(line.Split(' ').Skip(1).Where(word => word != "").Select(word => Cell(sheet, word)).ToArray()).Select();
                            break;
                        case "type":
                            // Text that parses as a number is read with the invariant culture, so
                            // "0.5" becomes 0.5 on any machine; Excel reads typed numbers by the
                            // user's locale settings.
                            var value = double.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : (object)words[2];
                            if (!application.EnterValue(Cell(sheet, words[1]), value))
                            {
                                Console.WriteLine("The cell " + words[1] + " is protected.");
                            }
                            break;
                        case "show":
                            Show(controls, sheet);
                            break;
                        default:
                            Console.WriteLine("Unknown command: " + words[0]);
                            break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
            addIn.Unload();
        }

        /// <summary>
        /// The cell of an A1 address.
        /// </summary>
        private static Range Cell(Worksheet sheet, string address)
        {
            var letters = address.TakeWhile(char.IsLetter).ToArray();
            var column = letters.Aggregate(0, (sum, letter) => sum * 26 + char.ToUpperInvariant(letter) - 'A' + 1);
            return sheet.Cells[int.Parse(address.Substring(letters.Length)), column];
        }

        private static string Address(Range cell)
        {
            var letters = "";
            for (var column = cell.Column; column > 0; column = (column - 1) / 26)
            {
                letters = (char)('A' + (column - 1) % 26) + letters;
            }
            return letters + cell.Row;
        }

        private static void Show(System.Collections.Generic.IEnumerable<RibbonControl> controls, Worksheet sheet)
        {
            foreach (var control in controls)
            {
                var state = control is RibbonEditBox box ? " text: " + box.Text
                    : control is RibbonDropDown dropDown ? " selected: " + dropDown.SelectedItem?.Label
                    : "";
                Console.WriteLine("[" + control.Name + "] " + control.Label + (control.Enabled ? "" : " (disabled)") + state);
            }
            foreach (Range cell in sheet.Cells)
            {
                object value = cell.Value2;
                if (value != null && value.ToString() != "")
                {
                    Console.WriteLine(Address(cell) + ": " + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("\n", "\n    "));
                }
            }
        }
    }
}
