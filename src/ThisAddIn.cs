using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using UC2CT.Model.Project;
using UC2CT.Presentation;
using UC2CT.Properties;
using UC2CT.Service;

namespace UC2CT
{
    public partial class ThisAddIn
    {
        #region Properties

        /// <summary>
        /// LoadProject replaces the project as a whole, so code that keeps this object must read it
        /// again after a load.
        /// </summary>
        public ProjectInfo ProjectInfo { get; private set; }

        public PresentationManager PresentationManager { get; private set; }

        #endregion

        #region Event Handler

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            ProjectInfo = new ProjectInfo();
            PresentationManager = new PresentationManager();

            // Application is set by Initialize, which runs before FinishInitialization raises
            // Startup.
            Application.SheetChange += ChangeSheet;
            Application.SheetSelectionChange += ChangeSheetSelection;
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            // Settings are saved only here, at shutdown.
            Settings.Default.Save();
        }

        private void ChangeSheet(object sheet, Range target)
        {
            // Only the used cells can hold an argument element: a cleared column or sheet is not walked cell by cell.
            var usedCells = Application.Intersect(target, target.Worksheet.UsedRange);
            // Intersect gives null when the changed cells lie wholly outside the used range.
            if (usedCells == null)
            {
                return;
            }

            // What ChangeCellValue writes back (a refused value restored) is no edit of the user's either.
            Application.EnableEvents = false;
            // The finally restores events even when ChangeCellValue throws. Without it, every
            // later edit would go unseen.
            try
            {
                foreach (Range cell in usedCells.Cells)
                {
                    PresentationManager.ChangeCellValue(cell);
                }
            }
            finally
            {
                Application.EnableEvents = true;
            }
        }

        private void ChangeSheetSelection(object sheet, Range target)
        {
            // Globals.Ribbons builds a new ThisRibbonCollection on each access.
            Globals.Ribbons.Ribbon1.UpdateEditButtons();
        }

        #endregion

        #region Common Function

        /// <summary>
        /// Reset the language of the resources to the default one.
        /// </summary>
        /// <returns>the language used until now.</returns>
        public CultureInfo ResetCulture()
        {
            // The previous culture is returned so the caller can set it back. Null stands for the
            // default resources.
            var culture = Resources.Culture;
            Resources.Culture = null;
            return culture;
        }

        /// <summary>
        /// Get the ids of the argument elements drawn in the selected cells.
        /// </summary>
        public IEnumerable<string> GetSelectedObjectIDs()
        {
            var selection = Application.Selection as Range;
            // The selection can be something other than a Range. Then no ids are returned.
            if (selection == null)
            {
                return new List<string>();
            }

            // Cells without an id are skipped, and Distinct counts an element drawn over several
            // cells once. ToList reads the ids now, before Draw rewrites the cells.
            return selection.Cells.Cast<Range>().Select(cell => cell.ID).Where(id => id != null).Distinct().ToList();
        }

        /// <summary>
        /// Decompose the selected claims by the risks of the risk definition.
        /// </summary>
        public void CreateRiskClaims()
        {
            // The order matters: the model changes first, then the sheet is redrawn, then the
            // buttons follow the selection's new ids.
            ProjectInfo.ArgumentModel.DecomposeByRisk(GetSelectedObjectIDs(), ProjectInfo.DefinitionModel.RiskDefinitionModel.Risks);

            PresentationManager.Draw();

            Globals.Ribbons.Ribbon1.UpdateEditButtons();
        }

        /// <summary>
        /// Delete the selected argument elements.
        /// </summary>
        public void DeleteElement()
        {
            ProjectInfo.ArgumentModel.DeleteElement(GetSelectedObjectIDs());

            PresentationManager.Draw();

            Globals.Ribbons.Ribbon1.UpdateEditButtons();
        }

        /// <summary>
        /// Replace the project by the one saved in the file.
        /// </summary>
        /// <param name="path">path of the project file (.uc2ct).</param>
        public void LoadProject(string path)
        {
            // If Deserialize or the cast throws, ProjectInfo keeps the current project.
            ProjectInfo = (ProjectInfo)new BinaryExporter().Deserialize(path);
            // ProjectPath is set from the path actually opened, not from what the file holds.
            ProjectInfo.ProjectPath = path;
        }

        #endregion

        #region VSTO generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        #endregion
    }
}
