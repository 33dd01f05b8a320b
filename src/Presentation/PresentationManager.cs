using System;
using Microsoft.Office.Interop.Excel;
using System.Drawing;
using UC2CT.Model.Argument;
using System.Linq;
using UC2CT.Properties;

namespace UC2CT.Presentation
{
    public partial class PresentationManager
    {
        private static readonly Color _headerColor = Color.FromArgb(204, 204, 255);
        private static readonly Color _editableCellColor = Color.FromArgb(255, 255, 153);
        private static readonly Color _editableCellBorderColor = Color.FromArgb(250, 153, 0);

        private Worksheet _sheet;

        private const int _startColumn = 2; // left header starts column 2.
        private const int _headerRow = 2;  // first column argument elements start from row 2.

        private const int _columnsForTopClaim = 1;
        /// <summary>
        /// A claim uses three columns: weight, total weight, then its text.
        /// </summary>
        private const int _columnsForOneClaim = 3;
        private const int _columnsForRiskClaim = 2;
        private const int _columnsForEvidence = 1;
        private const int _rowsForHeader = 1;
        /// <summary>
        /// Each element uses two rows: its text, and its achievement below it.
        /// </summary>
        private const int _rowsForOneElement = 2;

        /// <summary>
        /// Logical table for UC2-CT.
        /// Used when draw the table in UC2-CT work sheet.
        /// </summary>
        private object[,] _valueTable;

        /// <summary>
        /// Set by GetColumnCount, and 0 when that claim kind does not appear. DrawChildren reads
        /// them, so GetColumnCount must run first.
        /// </summary>
        private int _startModelClaimColumn;
        private int _startQualityClaimColumn;
        private int _startRiskClaimColumn;
        private int _startRiskDeviationClaimColumn;

        /// <summary>
        /// Update sheet. Should be called when move to UC2-CT sheet.
        /// </summary>
        public void UpdateActiveSheet()
        {
            // Null when the active sheet is not a worksheet; Draw then returns without drawing.
            _sheet = Globals.ThisAddIn.Application.ActiveSheet as Worksheet;
        }

        /// <summary>
        /// Calculate the column count for argumen tmodel.
        /// </summary>
        /// <returns></returns>
        private int GetColumnCount()
        {
            // Reset so a claim kind absent now keeps no start column from an earlier draw.
            _startModelClaimColumn = 0;
            _startQualityClaimColumn = 0;
            _startRiskClaimColumn = 0;
            _startRiskDeviationClaimColumn = 0;

            var argument = Globals.ThisAddIn.ProjectInfo.ArgumentModel;

            // The order of the positions where the elements are drawn are fixed for design requirment
            // to show the quality claim first and then draw the model claim if these claim use columns in the same range
            
            var topClaim = argument.TopClaim;

            var modelClaimColumn = 0;
            var modelClaimLayer = 0;
            argument.GetElementLayerCount<ArchitectureClaim>(topClaim, 1, ref modelClaimLayer, ref modelClaimColumn);

            var qualityClaimColumn = 0;
            var qualityClaimLayer = 0;
            argument.GetElementLayerCount<QualityClaim>(topClaim, 1, ref qualityClaimLayer, ref qualityClaimColumn);

            int columnCount = 0;

            if (!argument.HasArchitectureClaim && !argument.HasQualityClaim)
            {
                columnCount = _columnsForTopClaim;
            }
            else if (!argument.HasArchitectureClaim)
            {
                _startQualityClaimColumn = _startColumn + _columnsForTopClaim;                
                columnCount = _columnsForTopClaim + (qualityClaimColumn - 1) * _columnsForOneClaim;
            }
            else if (!argument.HasQualityClaim)
            {
                _startModelClaimColumn = _startColumn + _columnsForTopClaim;                
                columnCount = _columnsForTopClaim + (modelClaimColumn - 1) * _columnsForOneClaim;
            }
            else
            {
                // Architecture and quality groups share the same columns, so the wider of the two
                // sets the width.
                var layerCount = Math.Max(modelClaimColumn, qualityClaimColumn);

                // The kind at the smaller layer starts right after the top claim, the other after
                // the first kind's groups. E.g. modelClaimColumn 2, qualityClaimColumn 3, model
                // first: model at column 3, quality at 2 + 1*3 + 1 = 6, and without risk claims 1
                // + 2*3 = 7 columns.
                if (modelClaimLayer < qualityClaimLayer)
                {
                    _startModelClaimColumn = _startColumn + _columnsForTopClaim;
                    _startQualityClaimColumn = _startColumn + (modelClaimColumn - 1) * _columnsForOneClaim + _columnsForTopClaim;
                }
                else
                {
                    _startQualityClaimColumn = _startColumn + _columnsForTopClaim;
                    _startModelClaimColumn = _startColumn + (qualityClaimColumn - 1) * _columnsForOneClaim + _columnsForTopClaim;

                }

                if (!argument.HasRiskClaim)
                {
                    columnCount = _columnsForTopClaim + (layerCount - 1) * _columnsForOneClaim;
                }
                else
                {
                    // Risk claims follow the shared groups and deviation claims one group later.
                    // E.g. layerCount 3: risk at 2 + 6 + 1 = 9, deviation at 12, and 1 + 4*3 + 1 =
                    // 14 columns.
                    _startRiskClaimColumn = _startColumn + (layerCount - 1) * _columnsForOneClaim + _columnsForTopClaim;
                    _startRiskDeviationClaimColumn = _startRiskClaimColumn + _columnsForOneClaim;
                    columnCount = _columnsForTopClaim + (layerCount - 1 + _columnsForRiskClaim) * _columnsForOneClaim + _columnsForTopClaim;
                }
            }

            return columnCount;
        }

        /// <summary>
        /// Draw top claim title.
        /// </summary>
        /// <param name="topClaim">Top claim element.</param>
        private void DrawTopClaim(Claim topClaim)
        {
            Range header = _sheet.Cells[_headerRow, _startColumn] as Range;
            DrawTextHeaderValue(header, Resources.LABEL_TOP_GOAL);

            Range cell = _sheet.Cells[_headerRow + _rowsForHeader, _startColumn] as Range;
            // The text range runs from row 3 to the bottom of all child rows, so the top claim's
            // block is as tall as the table.
            Range bottomCell = _sheet.Cells[_headerRow + _rowsForOneElement + GetChildRowCount(topClaim), _startColumn] as Range;
            Range range = _sheet.Range[cell, bottomCell];

            DrawTextValue(cell, range, topClaim);

            // Achievement goes in row 4, just below the text cell and inside the same range.
            Range achievementCell =_sheet.Cells[_headerRow + _rowsForOneElement, _startColumn] as Range;
            DrawAchievementValue(achievementCell, topClaim);

            // Children start on the top claim's own row, one column to the right.
            DrawChildren(topClaim, _headerRow + _rowsForHeader, _startColumn + _columnsForTopClaim);
        }
        
        /// <summary>
        /// Draw children element of the specified parent element.
        /// </summary>
        /// <param name="parent">parent element.</param>
        /// <param name="row">start table position(row) to draw.</param>
        /// <param name="column">start table position(column) to draw.</param>
        /// <returns>the row number that has the last child.</returns>
        private int DrawChildren(ArgumentElement parent, int row, int column)
        {
            foreach (ArgumentElement child in parent.Children)
            {
                Range cell;
                Range bottomCell;
                int topRow;

                // Headers are written only for the first child; its siblings share the header row.
                if (child == parent.Children.First())
                {
                    if (child is Claim)
                    {
                        if (child is ArchitectureClaim)
                        {
                            // An architecture claim under another architecture claim keeps the
                            // column passed in, one group right of its parent.
                            if (parent is QualityClaim || parent == Globals.ThisAddIn.ProjectInfo.ArgumentModel.TopClaim)
                            {
                                column = _startModelClaimColumn;
                            }
                        }
                        else if (child is QualityClaim)
                        {
                            if (parent is ArchitectureClaim)
                            {
                                column = _startQualityClaimColumn;
                            }
                        }
                        else if (child is RiskClaim)
                        {
                            column = _startRiskClaimColumn;
                        }
                        else if (child is RiskDeviationClaim)
                        {
                            column = _startRiskDeviationClaimColumn;
                        }

                        cell = _sheet.Cells[_headerRow, column++] as Range;
                        DrawWeightHeader(cell);

                        cell = _sheet.Cells[_headerRow, column++] as Range;
                        DrawWeightTotalHeader(cell);

                        cell = _sheet.Cells[_headerRow, column] as Range;
                        DrawTextHeaderValue(cell, GetHeaderValue(parent));
                        // Back from the text column to the weight column, so the code below starts
                        // from the same place.
                        column -= 2; // draw next item from the weight column.
                    }
                    else if (child is Evidence)
                    {
                        cell = _sheet.Cells[_headerRow, column] as Range;
                        DrawTextHeaderValue(cell, Resources.LABEL_EVIDENCE_LAYER);
                    }
                }

                // Last row of the child's block. E.g. a leaf at row 5: 5 + 0 + 2 - 1 = 6, its
                // achievement row.
                topRow = row + GetChildRowCount(child) + _rowsForOneElement - _rowsForHeader;

                bottomCell = _sheet.Cells[topRow, column] as Range;

                if (child is Claim)
                {                    
                    // Draw weight and total weight in front of argument item.
                    if (child is ArchitectureClaim)
                    {
                        if (parent is QualityClaim || parent == Globals.ThisAddIn.ProjectInfo.ArgumentModel.TopClaim)
                        {
                            column = _startModelClaimColumn;
                        }
                    }
                    else if (child is QualityClaim)
                    {
                        if (parent is ArchitectureClaim)
                        {
                            column = _startQualityClaimColumn;
                        }
                    }
                    else if (child is RiskClaim)
                    {
                        column = _startRiskClaimColumn;
                    }
                    else if (child is RiskDeviationClaim)
                    {
                        column = _startRiskDeviationClaimColumn;
                    }

                    // Weight, then total weight, then text; column ends two to the right of where
                    // it started.
                    cell = _sheet.Cells[row, column++] as Range;
                    var range = _sheet.Range[cell, bottomCell];

                    DrawWeightValue(cell, range, child as Claim);

                    cell = _sheet.Cells[row, column++] as Range; // In the right next to the a weight cell.
                    bottomCell = _sheet.Cells[topRow, column] as Range;
                    range = _sheet.Range[cell, bottomCell];

                    DrawTotalWeightValue(cell, range, child as Claim);
                }

                // Post-increment then post-decrement: text at row, achievement at row + 1, and row
                // is back on the text row afterwards.
                cell = _sheet.Cells[row++, column] as Range;
                bottomCell = _sheet.Cells[topRow, column] as Range;
                var r = _sheet.Range[cell, bottomCell];

                DrawTextValue(cell, r, child);

                cell = _sheet.Cells[row--, column] as Range; 
                // Null for elements that are not IAchievableElement; DrawAchievementValue then
                // draws nothing.
                DrawAchievementValue(cell, child as IAchievableElement);

                if (child is Claim)
                {
                    // Back to the weight column so the next sibling lines up.
                    column -= 2;
                }

                // When the element has no children, there's no need to draw argument item in the table. 
                if (!child.Children.Any())
                {
                    row += _rowsForOneElement;
                    continue;
                }

                // Grandchildren start on this child's own row, one claim group to the right. The
                // returned row is just past their last block.
                row = DrawChildren(child, row, column + _columnsForOneClaim);
            }

            // The row just after the last child block, where the parent's next sibling begins.
            return row;
        }

        /// <summary>
        /// Get prompt string which descrbie what to input.
        /// </summary>
        /// <param name="element">Specific argument element.</param>
        /// <returns>prompt string.</returns>
        private string GetHeaderValue(ArgumentElement element)
        {
            if (element is Claim)
            {
                return (element as Claim).Strategy.Content;
            }

            return "";
        }

        /// <summary>
        /// Set the style(num format, text wrap, etc...) about the cell.
        /// </summary>
        /// <param name="range">cell to set style.</param>
        private void SetStyle(Range range)
        {
            // Every column in the range gets width 40. Weight headers later narrow theirs to 6, so
            // this must run before drawing.
            range.ColumnWidth = 40;
            range.WrapText = true;
            range.HorizontalAlignment = XlHAlign.xlHAlignLeft;
            range.VerticalAlignment = XlVAlign.xlVAlignTop;
            range.Borders.LineStyle = XlLineStyle.xlContinuous;
            range.Borders.Weight = XlBorderWeight.xlThin;
        }

        private void DrawWeightHeader(Range cell)
        {
            // ColumnWidth on one cell sets the whole sheet column.
            cell.ColumnWidth = 6;
            cell.Interior.Color = _headerColor;
            cell.HorizontalAlignment = XlHAlign.xlHAlignCenter;

            var index = ConvertCellIndexToValueTable(cell);
            _valueTable[index.Item1, index.Item2] = Resources.LABEL_WEIGHT;
        }

        private void DrawWeightTotalHeader(Range cell)
        {
            cell.ColumnWidth = 6;
            cell.Interior.Color = _headerColor;
            cell.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            cell.Borders[XlBordersIndex.xlEdgeLeft].LineStyle = XlLineStyle.xlDash;

            var index = ConvertCellIndexToValueTable(cell);
            _valueTable[index.Item1, index.Item2] = Resources.LABEL_TOTAL_WEIGHT;
        }

        /// <summary>
        /// Draw technical hint strings.
        /// </summary>
        /// <param name="cell">Specific cell which wants to have a color.</param>
        /// <param name="value">Value which wants to be put in the cell.</param>
        private void DrawTextHeaderValue(Range cell, string value)
        {
            cell.Interior.Color = _headerColor;
            cell.HorizontalAlignment = XlHAlign.xlHAlignCenter;

            var index = ConvertCellIndexToValueTable(cell);
            _valueTable[index.Item1, index.Item2] = value;
        }

        /// <summary>
        /// Draw argument value into the specific cell.
        /// </summary>
        /// <param name="cell">Topmost cell.</param>
        /// <param name="range">Cell array to do some kind of styling.</param>
        /// <param name="element">argument element which has real text values.</param>
        private void DrawTextValue(Range cell, Range range, ArgumentElement element)
        {
            // The element id in Range.ID lets ChangeCellValue find the element again.
            cell.ID = element.ObjectId;
            // Inner horizontal borders are removed so the span reads as one block.
            range.Borders[XlBordersIndex.xlInsideHorizontal].LineStyle = XlLineStyle.xlLineStyleNone;

            var index = ConvertCellIndexToValueTable(cell);
            _valueTable[index.Item1, index.Item2] = element.Content;

            // Only evidence text is editable; other text stays locked once the sheet is protected.
            if (!(element is Evidence))
            {                
                return;
            }

            cell.Interior.Color = _editableCellColor;
            cell.Locked = false;
        }

        /// <summary>
        /// Draw achievement value in front of each argument item.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="element"></param>
        private void DrawAchievementValue(Range cell, IAchievableElement element)
        {
            if (element == null)
            {
                return;
            }

            cell.ID = element.ObjectId;
            // Achievement is 0 to 1, so 0.75 shows as 75%.
            cell.NumberFormatLocal = "0%";
            cell.HorizontalAlignment = XlHAlign.xlHAlignRight;

            var index = ConvertCellIndexToValueTable(cell);
            _valueTable[index.Item1, index.Item2] = element.Achievement;
            

            // Only evidence achievement is editable; claim achievement stays locked.
            if (!(element is Evidence))
            {
                return;
            }

            cell.Interior.Color = _editableCellColor;
            cell.Borders[XlBordersIndex.xlEdgeTop].Color = _editableCellBorderColor;
            cell.Locked = false;
        }

        /// <summary>
        /// Draw weight value in front of each claim items.
        /// </summary>
        /// <param name="cell">Top level cell in the cell array.</param>
        /// <param name="range">integrated cell array.</param>
        /// <param name="claim">Specific argument item <see cref="Claim"/></param>
        private void DrawWeightValue(Range cell, Range range, Claim claim)
        {
            // Same id as the claim's text cell. The weight cell is the only unlocked cell of a
            // claim, so ChangeCellValue treats claim edits as weight edits.
            cell.ID = claim.ObjectId;
            cell.Interior.Color = _editableCellColor;
            cell.HorizontalAlignment = XlHAlign.xlHAlignRight;

            range.Borders[XlBordersIndex.xlInsideHorizontal].LineStyle = XlLineStyle.xlLineStyleNone;
            cell.Borders.Color = _editableCellBorderColor;
            cell.Locked = false;

            var index = ConvertCellIndexToValueTable(cell);
            _valueTable[index.Item1, index.Item2] = claim.Weight;
        }

        /// <summary>
        /// Total weight stays locked; its left edge is drawn solid in the border colour of editable
        /// cells.
        /// </summary>
        private void DrawTotalWeightValue(Range cell, Range range, Claim claim)
        {
            cell.HorizontalAlignment = XlHAlign.xlHAlignRight;
            range.Borders[XlBordersIndex.xlInsideHorizontal].LineStyle = XlLineStyle.xlLineStyleNone;
            range.Borders[XlBordersIndex.xlEdgeLeft].LineStyle = XlLineStyle.xlDash;
            cell.Borders[XlBordersIndex.xlEdgeLeft].LineStyle = XlLineStyle.xlContinuous;
            cell.Borders[XlBordersIndex.xlEdgeLeft].Color = _editableCellBorderColor;

            var index = ConvertCellIndexToValueTable(cell);
            _valueTable[index.Item1, index.Item2] = claim.TotalWeight;
        }

        /// <summary>
        /// Get the row number of the current record.
        /// In the loop, step over 2 rows. 
        /// </summary>
        /// <param name="element">Specific argument element.</param>
        /// <returns>row number</returns>
        private int GetChildRowCount(ArgumentElement element)
        {
            // E.g. two leaf children: (2 - 1) * 2 = 2 rows, plus 0 from each child. With the
            // element's own pair that is 4 rows.
            var childCount = element.Children.Count();
            if (childCount > 0)
            {
                // when at least one child is exist, then need one more empty row for spaing between top element and childs.
                childCount--;               
            }
            childCount *= _rowsForOneElement;

            foreach (var child in element.Children)
            {
                childCount += GetChildRowCount(child);
            }

            return childCount;
        }

        /// <summary>
        /// Clear all drawn element on the table.
        /// </summary>
        public void Clear()
        {
            if (_sheet == null)
            {
                return;
            }

            var currentSheet = Globals.ThisAddIn.Application.ActiveSheet as Worksheet;
            if (currentSheet != _sheet)
            {
                return;
            }
            
            // Select works only on the active sheet, hence the checks above.
            _sheet.Cells[1, 1].Select();
        }

        #region Utils
        /// <summary>
        /// When cell value is changed, then update the value of the corresponding argument model value.
        /// </summary>
        /// <param name="cell"></param>
        public void ChangeCellValue(Range cell)
        {
            // Ignore empty cell
            if (cell.ID == null)
            {
                // Only cells drawn with an element id map back to the model; others are ignored.
                return;
            }

            var element = Globals.ThisAddIn.ProjectInfo.ArgumentModel.GetElement(cell.ID);

            try
            {
                if (element is Claim)
                {
                    // An unchanged value causes no redraw and no dirty flag.
                    if (cell.Value2 == (element as Claim).Weight)
                    {
                        return;
                    }

                    (element as Claim).Weight = (int)cell.Value2;
                    // A non-numeric value throws in the cast above and is handled in the catch.
                    // After a change the whole table is redrawn from the model.
                    Draw();
                }
                else if (element is Evidence)
                {
                    // Not achievemnt
                    if (cell.Row % 2 != 0)
                    {
                        // Element blocks start at row 3 and step by 2, so text sits on odd rows
                        // and achievement on even rows. Text edits are stored without a redraw.
                        element.Content = cell.Value2;
                    }
                    else // achievement
                    {
                        if (cell.Value2 == (element as Evidence).Achievement)
                        {
                            return;
                        }

                        (element as Evidence).Achievement = cell.Value2;
                        Draw();
                    }
                }
                else
                {
                    // Any other element kind lands in the catch, which shows the message and
                    // restores nothing.
                    throw new InvalidOperationException(Resources.ERR_INVALID_VALUE);
                }                

                // Reached only after a stored change; the early returns skip the dirty flag.
                Globals.ThisAddIn.ProjectInfo.ArgumentModel.Dirty = true;
                Globals.Ribbons.Ribbon1.UpdateSaveButton();
            }
            // catch error that modify achievement value.
            catch (Exception)
            {                
                System.Windows.Forms.MessageBox.Show(Resources.MSG_INVALID_INPUT, Resources.LABEL_UC2CT, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

                // Writes the model's unchanged value back over the rejected input.
                if (element is Claim)
                {
                    cell.Value2 = (element as Claim).Weight;
                }
                else if (element is Evidence)
                {
                    cell.Value2 = (element as Evidence).Achievement;
                }
            }

        }

        /// <summary>
        /// Convert from cell index to logical table index. (e.g. convert B2 cell to 0,0 element in the logical table.)
        /// </summary>
        /// <param name="cell">Specific cell</param>
        /// <returns>Pair(Tuple) of logical table index.</returns>
        private Tuple<int, int> ConvertCellIndexToValueTable(Range cell)
        {
            // E.g. D5 gives (3, 2).
            return new Tuple<int, int>(cell.Row - _headerRow, cell.Column - _startColumn);
        }

        /// <summary>
        /// Check if the cpecific sheet is UC2-CT sheet.
        /// </summary>
        /// <param name="sheet">Specific sheet to check</param>
        /// <returns></returns>
        private bool IsValidSheet(Worksheet sheet)
        {
            // False for null and for a sheet no longer in the active workbook.
            return Globals.ThisAddIn.Application.Sheets.Cast<object>().Any(s => s == sheet);
        }
        #endregion
    }
}
