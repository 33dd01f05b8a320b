using Microsoft.Office.Interop.Excel;

namespace UC2CT.Presentation
{
    public partial class PresentationManager
    {
        /// <summary>
        /// Draw the argument model as the table in UC2-CT work sheet.
        /// Only the editable cells are left unlocked in the protected sheet.
        /// The drawing is no edit of the user's: Excel raises no change event for its writes.
        /// </summary>
        public void Draw()
        {
            // Returns for a null sheet or one no longer among the active workbook's sheets.
            if (!IsValidSheet(_sheet))
            {
                return;
            }

            var application = Globals.ThisAddIn.Application;
            // The previous EnableEvents value is restored in finally, even when drawing throws.
            var enableEvents = application.EnableEvents;
            application.EnableEvents = false;
            try
            {
                // Unprotect first; a protected sheet rejects writes to locked cells.
                _sheet.Unprotect();
                _sheet.Cells.Clear();

                var topClaim = Globals.ThisAddIn.ProjectInfo.ArgumentModel.TopClaim;
                if (topClaim != null)
                {
                    // Header row, top claim pair, then child rows; e.g. two leaf children give 1 +
                    // 2 + 2 = 5 rows. GetColumnCount also sets the start columns DrawChildren
                    // reads, so it must run before DrawTopClaim.
                    _valueTable = new object[_rowsForHeader + _rowsForOneElement + GetChildRowCount(topClaim), GetColumnCount()];

                    Range firstCell = _sheet.Cells[_headerRow, _startColumn] as Range;
                    Range lastCell = _sheet.Cells[_headerRow + _valueTable.GetLength(0) - 1, _startColumn + _valueTable.GetLength(1) - 1] as Range;
                    Range range = _sheet.Range[firstCell, lastCell];

                    // Style first; the draw methods then override its borders and widths.
                    SetStyle(range);
                    DrawTopClaim(topClaim);

                    // All values go to Excel in one array write, after every draw method has
                    // filled the table.
                    range.Value2 = _valueTable;
                }

                // The sheet is protected again even when there is no top claim.
                _sheet.Protect();
            }
            finally
            {
                application.EnableEvents = enableEvents;
            }
        }
    }
}
