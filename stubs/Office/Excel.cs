// Stand-in for Excel's interop assembly (Microsoft.Office.Interop.Excel). Excel is the host of UC2CT and
// cannot run here, and no registry serves its interop assembly. These are the types and members that UC2CT
// and the host program (stubs/ExcelHost) call, nothing more: one workbook with one worksheet whose cells
// hold their values, formats and ids. Events fire only from what the user does (Select, EnterValue),
// never from code setting a property.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign { xlHAlignCenter = -4108, xlHAlignLeft = -4131, xlHAlignRight = -4152 }

    public enum XlVAlign { xlVAlignTop = -4160 }

    public enum XlLineStyle { xlContinuous = 1, xlDash = -4115, xlLineStyleNone = -4142 }

    public enum XlBorderWeight { xlThin = 2 }

    public enum XlBordersIndex { xlEdgeLeft = 7, xlEdgeTop = 8, xlInsideHorizontal = 12 }

    public delegate void AppEvents_SheetChangeEventHandler(object Sh, Range Target);

    public delegate void AppEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);

    /// <summary>
    /// Excel with one workbook of one worksheet.
    /// </summary>
    public class Application
    {
        public Application()
        {
            var sheet = new Worksheet(this);
            Sheets = new List<Worksheet> { sheet };
            ActiveSheet = sheet;
            Selection = sheet.Cells[1, 1];
        }

        public object ActiveSheet { get; }

        public IList Sheets { get; }

        public object Selection { get; private set; }

        /// <summary>
        /// While false, what the user does raises no event.
        /// </summary>
        public bool EnableEvents { get; set; } = true;

        public event AppEvents_SheetChangeEventHandler SheetChange;

        public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;

        /// <summary>
        /// The cells of all the given ranges, as one range.
        /// </summary>
        public Range Union(params Range[] ranges)
        {
            // This accepts a single range, and with none it throws IndexOutOfRangeException.
            // Excel's Union needs at least two ranges.
            return new Range(ranges[0].Worksheet, ranges.SelectMany(range => range.Addresses).Distinct().ToList());
        }

        /// <summary>
        /// The cells that both ranges share; null when they share none.
        /// </summary>
        public Range Intersect(Range Arg1, Range Arg2)
        {
            var addresses = Arg1.Addresses.Intersect(Arg2.Addresses).ToList();
            return addresses.Count == 0 ? null : new Range(Arg1.Worksheet, addresses);
        }

        /// <summary>
        /// The user types a value into a cell. A locked cell of a protected sheet refuses it, as in Excel.
        /// </summary>
        /// <returns>false when the cell refused the value.</returns>
        public bool EnterValue(Range cell, object value)
        {
            if (cell.Locked && cell.Worksheet.ProtectContents)
            {
                return false;
            }
            cell.Value2 = value;
            if (EnableEvents)
            {
                SheetChange?.Invoke(cell.Worksheet, cell);
            }
            return true;
        }

        internal void Select(Range range)
        {
            Selection = range;
            if (EnableEvents)
            {
                SheetSelectionChange?.Invoke(range.Worksheet, range);
            }
        }
    }

    public class Worksheet
    {
        /// <summary>
        /// Value (key "Value2"), id and formats of each cell that has any, by row and column.
        /// </summary>
        internal readonly SortedDictionary<(int Row, int Column), Dictionary<string, object>> Data =
            new SortedDictionary<(int Row, int Column), Dictionary<string, object>>();

        internal Worksheet(Application application)
        {
            Application = application;
            Cells = new Range(this, null);
        }

        public Application Application { get; }

        /// <summary>
        /// All cells of the sheet; <c>Cells[row, column]</c> is one of them.
        /// </summary>
        public Range Cells { get; }

        /// <summary>
        /// <c>Range[cell1, cell2]</c>: the rectangle between two cells.
        /// </summary>
        public Range Range => Cells;

        /// <summary>
        /// The rectangle from the first to the last cell that holds anything.
        /// </summary>
        public Range UsedRange
        {
            get
            {
                var used = Data.Keys.ToList();
                if (used.Count == 0)
                {
                    return Cells[1, 1];
                }
                return Range[Cells[used.Min(cell => cell.Row), used.Min(cell => cell.Column)],
                             Cells[used.Max(cell => cell.Row), used.Max(cell => cell.Column)]];
            }
        }

        public bool ProtectContents { get; private set; }

        public void Protect()
        {
            ProtectContents = true;
        }

        public void Unprotect()
        {
            ProtectContents = false;
        }
    }

    public class Range : IEnumerable
    {
        internal Range(Worksheet sheet, IList<(int Row, int Column)> addresses)
        {
            Worksheet = sheet;
            _addresses = addresses;
        }

        /// <summary>
        /// The cells of this range; null for all the cells of the sheet.
        /// </summary>
        private readonly IList<(int Row, int Column)> _addresses;

        /// <summary>
        /// For the whole sheet, only the cells holding data are walked, in row then column order.
        /// In Excel, Cells covers every cell of the sheet.
        /// </summary>
        internal IEnumerable<(int Row, int Column)> Addresses => _addresses ?? Worksheet.Data.Keys.ToList();

        public Worksheet Worksheet { get; }

        public int Row => _addresses == null ? 1 : _addresses[0].Row;

        public int Column => _addresses == null ? 1 : _addresses[0].Column;

        public Range Cells => this;

        /// <summary>
        /// <c>Cells[row, column]</c>, counted from this range's first cell, or
        /// <c>Range[cell1, cell2]</c>, the rectangle between two cells.
        /// </summary>
        public Range this[object RowIndex, object ColumnIndex]
        {
            get
            {
                if (RowIndex is Range first && ColumnIndex is Range last)
                {
                    return new Range(Worksheet, (from row in Enumerable.Range(first.Row, last.Row - first.Row + 1)
                                                 from column in Enumerable.Range(first.Column, last.Column - first.Column + 1)
                                                 select (row, column)).ToList());
                }
                return new Range(Worksheet, new[] { (Row + (int)RowIndex - 1, Column + (int)ColumnIndex - 1) });
            }
        }

        /// <summary>
        /// The value of the first cell. Set to an <c>object[,]</c>, it fills the cells from the first one.
        /// </summary>
        public dynamic Value2
        {
            // Here a range of several cells gives the first cell's value. Excel gives an object[,]
            // of all of them.
            get { return Get(nameof(Value2)); }
            set
            {
                object content = value;
                if (!(content is object[,] table))
                {
                    Set(nameof(Value2), content);
                    return;
                }
                // The whole table is written from the first cell, whatever the range's size. Excel
                // writes only as much as fits the range.
                for (var i = 0; i < table.GetLength(0); i++)
                {
                    for (var j = 0; j < table.GetLength(1); j++)
                    {
                        this[i + 1, j + 1].Set(nameof(Value2), table[i + table.GetLowerBound(0), j + table.GetLowerBound(1)]);
                    }
                }
            }
        }

        public string ID
        {
            get { return (string)Get(nameof(ID)); }
            set { Set(nameof(ID), value); }
        }

        public bool Locked
        {
            get { return (bool)(Get(nameof(Locked)) ?? true); }
            set { Set(nameof(Locked), value); }
        }

        public object ColumnWidth
        {
            get { return Get(nameof(ColumnWidth)); }
            set { Set(nameof(ColumnWidth), value); }
        }

        public object WrapText
        {
            get { return Get(nameof(WrapText)); }
            set { Set(nameof(WrapText), value); }
        }

        public object HorizontalAlignment
        {
            get { return Get(nameof(HorizontalAlignment)); }
            set { Set(nameof(HorizontalAlignment), value); }
        }

        public object VerticalAlignment
        {
            get { return Get(nameof(VerticalAlignment)); }
            set { Set(nameof(VerticalAlignment), value); }
        }

        public object NumberFormatLocal
        {
            get { return Get(nameof(NumberFormatLocal)); }
            set { Set(nameof(NumberFormatLocal), value); }
        }

        public Interior Interior => new Interior(this);

        public Borders Borders => new Borders(this, nameof(Borders));

        public object Select()
        {
            Worksheet.Application.Select(this);
            return true;
        }

        /// <summary>
        /// Clears values, ids and formats of the cells.
        /// </summary>
        public object Clear()
        {
            foreach (var address in Addresses)
            {
                Worksheet.Data.Remove(address);
            }
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            return Addresses.Select(address => new Range(Worksheet, new[] { address })).GetEnumerator();
        }

        internal object Get(string name)
        {
            // Every property is read from the first cell only. For a range whose cells differ,
            // Excel gives null for properties such as Locked.
            Worksheet.Data.TryGetValue((Row, Column), out var cell);
            return cell != null && cell.TryGetValue(name, out var value) ? value : null;
        }

        internal void Set(string name, object value)
        {
            foreach (var address in Addresses)
            {
                if (!Worksheet.Data.TryGetValue(address, out var cell))
                {
                    Worksheet.Data[address] = cell = new Dictionary<string, object>();
                }
                cell[name] = value;
            }
        }
    }

    public class Interior
    {
        private readonly Range _range;

        internal Interior(Range range)
        {
            _range = range;
        }

        public object Color
        {
            get { return _range.Get("Interior.Color"); }
            set { _range.Set("Interior.Color", value); }
        }
    }

    public class Border
    {
        protected readonly Range Range;
        protected readonly string Name;

        internal Border(Range range, string name)
        {
            Range = range;
            Name = name;
        }

        public object LineStyle
        {
            get { return Range.Get(Name + ".LineStyle"); }
            set { Range.Set(Name + ".LineStyle", value); }
        }

        public object Weight
        {
            get { return Range.Get(Name + ".Weight"); }
            set { Range.Set(Name + ".Weight", value); }
        }

        public object Color
        {
            get { return Range.Get(Name + ".Color"); }
            set { Range.Set(Name + ".Color", value); }
        }
    }

    public class Borders : Border
    {
        internal Borders(Range range, string name) : base(range, name)
        {
        }

        public Border this[XlBordersIndex Index] => new Border(Range, Name + "[" + Index + "]");
    }
}
