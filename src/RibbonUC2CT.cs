/*
 * Handles the add-in's ribbon commands: starting, opening and saving projects, decomposing the
 * argument, deleting elements, exporting XMI and reloading risk definitions. All project state
 * lives in Globals.ThisAddIn.ProjectInfo and PresentationManager, reached through the two
 * properties below. Most model-changing handlers follow the same order: change the model, redraw,
 * then refresh button states with UpdateEditButtons and UpdateSaveButton. Handlers that show
 * dialogs first call ResetCulture, keep the culture it returns, and assign it back to
 * Properties.Resources.Culture when the user cancels or an error is caught. The argument model's
 * Dirty flag controls the save buttons and the save prompt shown before a project is replaced.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Tools.Ribbon;
using UC2CT.Model.Project;
using UC2CT.Service;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using MessageBox = System.Windows.Forms.MessageBox;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using Path = System.IO.Path;
using UC2CT.Presentation;

namespace UC2CT
{
    public partial class RibbonUC2CT
    {
        #region Constant Number & String

        /// <summary>
        /// Culture names stored as Tag on the language drop-down items. SelectLanguage compares
        /// them with ProjectInfo.Language, and they are passed to CultureInfo when the language
        /// changes.
        /// </summary>
        private const string _japanese = "ja-JP";
        private const string _english = "en-US";

        #endregion

        #region Private Function

        /// <summary>
        /// Shortcut to the add-in's shared project state, so the ribbon and the add-in work on the
        /// same project object.
        /// </summary>
        private ProjectInfo ProjectInfo
        {
            get { return Globals.ThisAddIn.ProjectInfo; }
        }

        private PresentationManager PresentationManager
        {
            get { return Globals.ThisAddIn.PresentationManager; }
        }

        #region Event Handler

        /// <summary>
        /// No project exists at load time, so only New and Open are enabled. The other buttons are
        /// switched on later by UpdateEditButtons and UpdateSaveButton.
        /// </summary>
        private void LoadRibbonUC2CT(object sender, RibbonUIEventArgs e)
        {
            NewProjectButton.Enabled = true;
            OpenProjectButton.Enabled = true;
            SaveButton.Enabled = false;
            SaveAsButton.Enabled = false;
            ExportXMIButton.Enabled = false;
            ArchitectureDecompositionButton.Enabled = false;
            QualityDecompositionButton.Enabled = false;
            RiskDecompositionButton.Enabled = false;
            UpdateRiskDefinitionButton.Enabled = false;
            DeleteElementButton.Enabled = false;
        }


        /// <summary>
        /// ItemsLoading can be raised more than once, so the count check makes sure the two items
        /// are added only once. Without it the list would fill with duplicates.
        /// </summary>
        private void LoadLanguageItems(object sender, RibbonControlEventArgs e)
        {
            if (LanguageDropDown.Items.Count != 0)
                return;

            var jaItem = Factory.CreateRibbonDropDownItem();
            jaItem.Label = Properties.Resources.LABEL_LANG_JAPANESE;
            jaItem.Tag = _japanese;

            var enItem = Factory.CreateRibbonDropDownItem();
            enItem.Label = Properties.Resources.LABEL_LANG_ENGLISH;
            enItem.Tag = _english;

            LanguageDropDown.Items.Add(jaItem);
            LanguageDropDown.Items.Add(enItem);

            // Japanese is the default selection when the list is first filled.
            SelectLanguage(_japanese);
        }

        /// <summary>
        /// The selected item's Tag (one of the two constants) becomes the project language and the
        /// resource culture. The sheet is then redrawn so its text appears in that language.
        /// </summary>
        private void SelectedLanguageItemsChanged(object sender, RibbonControlEventArgs e)
        {
            ProjectInfo.Language = (string)LanguageDropDown.SelectedItem.Tag;

            Properties.Resources.Culture = new System.Globalization.CultureInfo(ProjectInfo.Language);

            PresentationManager.Draw();
        }

        private void ClickNewProjectButton(object sender, RibbonControlEventArgs e)
        {
            // Keep the culture returned here so that every early return can restore it.
            var prevCulture = Globals.ThisAddIn.ResetCulture();

            // False means the user cancelled the save prompt, or cancelled Save As, which leaves
            // the project dirty. Either way the current project stays as it is.
            if (!SaveProjectForOpeningNewProject())
            {
                Properties.Resources.Culture = prevCulture;
                return;
            }

            // The old project is cleared before any dialog opens. If the user cancels later, the
            // result is an empty project, not the old one.
            ProjectInfo.Clear();
            PresentationManager.Clear();
            PresentationManager.Draw();

            UpdateEditButtons();
            UpdateSaveButton();

            PathEditBox.Text = "";

            var definitionFolderSelectionDialog = new FolderBrowserDialog
            {
                Description = Properties.Resources.MSG_SELECT_DEFINITION_FOLDER,
                SelectedPath = Properties.Settings.Default.DefinitionPath,
                ShowNewFolderButton = true
            };

            if (definitionFolderSelectionDialog.ShowDialog() != DialogResult.OK)
            {
                Properties.Resources.Culture = prevCulture;
                return;
            }

            var formLanguageDialog = new LanguageSelectionForm { StartPosition = FormStartPosition.CenterParent };

            if (formLanguageDialog.ShowDialog() != DialogResult.OK)
            {
                Properties.Resources.Culture = prevCulture;
                return;
            }

            ProjectInfo.Language = formLanguageDialog.SelectedItem;

            // Sync the drop-down with the language chosen in the form.
            SelectLanguage(ProjectInfo.Language);

            try
            {
                // Definitions are loaded before the culture or folder is stored. If loading fails,
                // the error is shown and neither the project nor the settings keep the folder.
                ProjectInfo.DefinitionModel.LoadDefinitions(definitionFolderSelectionDialog.SelectedPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.LABEL_UC2CT, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Properties.Resources.Culture = prevCulture;
                return;
            }

            Properties.Resources.Culture = new System.Globalization.CultureInfo(ProjectInfo.Language);

            ProjectInfo.DefinitionModel.DefinitionPath = definitionFolderSelectionDialog.SelectedPath;

            // Store the folder in user settings so it is the default the next time the folder
            // dialog opens.
            Properties.Settings.Default.DefinitionPath = definitionFolderSelectionDialog.SelectedPath;

            // A new project starts from one top goal. The active sheet is then updated before the
            // first draw.
            ProjectInfo.ArgumentModel.CreateTopGoal();

            PresentationManager.UpdateActiveSheet();
            PresentationManager.Draw();

            UpdateEditButtons();
            UpdateSaveButton();
        }

        private void ClickOpenProjectButton(object sender, RibbonControlEventArgs e)
        {
            var prevCulture = Globals.ThisAddIn.ResetCulture();

            // The whole sequence is guarded, so an exception from loading or drawing is shown to
            // the user and the culture is restored. The project was already cleared, so a failed
            // load leaves it empty.
            try
            {
                if (!SaveProjectForOpeningNewProject())
                {
                    Properties.Resources.Culture = prevCulture;
                    return;
                }

                ProjectInfo.Clear();
                PresentationManager.Clear();
                PresentationManager.Draw();

                UpdateEditButtons();
                UpdateSaveButton();

                var openFileDialog = new OpenFileDialog
                {
                    InitialDirectory = Properties.Settings.Default.ProjectPath,
                    Filter = "UC2CT Files(*.uc2ct)|*.uc2ct",
                    Title = Properties.Resources.MSG_SELECT_OPEN_FILE,
                    RestoreDirectory = true,
                    CheckFileExists = true,
                    CheckPathExists = true
                };

                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    Properties.Resources.Culture = prevCulture;
                    return;
                }

                // Fills ProjectInfo, including Language, which the following lines read.
                Globals.ThisAddIn.LoadProject(openFileDialog.FileName);

                SelectLanguage(ProjectInfo.Language);

                Properties.Resources.Culture = new System.Globalization.CultureInfo(ProjectInfo.Language);

                Properties.Settings.Default.ProjectPath = Path.GetDirectoryName(openFileDialog.FileName);

                PresentationManager.UpdateActiveSheet();
                PresentationManager.Draw();

                UpdateEditButtons();
                UpdateSaveButton();

                PathEditBox.Text = ProjectInfo.ProjectPath;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.LABEL_UC2CT, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Properties.Resources.Culture = prevCulture;
            }
        }

        /// <summary>
        /// After decomposing, the buttons are refreshed because which decompositions are allowed
        /// depends on the model's new state.
        /// </summary>
        private void ClickArchitectureDecompositionButton(object sender, RibbonControlEventArgs e)
        {
            ProjectInfo.ArgumentModel.DecomposeByArchitecture();

            PresentationManager.Draw();

            UpdateEditButtons();
            UpdateSaveButton();
        }

        private void ClickQualityDecompositionButton(object sender, RibbonControlEventArgs e)
        {
            ProjectInfo.ArgumentModel.DecomposeByQualityAttribute();

            PresentationManager.Draw();

            UpdateEditButtons();
            UpdateSaveButton();
        }

        /// <summary>
        /// The add-in creates the risk claims and handles drawing. Here only the save buttons are
        /// refreshed.
        /// </summary>
        private void ClickRiskDecompositionButton(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.CreateRiskClaims();
            UpdateSaveButton();
        }

        /// <summary>
        /// UpdateSaveButton enables Save only when ProjectPath is non-null, so a path exists here.
        /// </summary>
        private void ClickSaveButton(object sender, RibbonControlEventArgs e)
        {
            SaveProject(ProjectInfo.ProjectPath);
        }

        private void ClickSaveAsButton(object sender, RibbonControlEventArgs e)
        {
            var prevCulture = Globals.ThisAddIn.ResetCulture();

            // The suggested file name is the top claim's name plus ".uc2ct".
            var saveFileDialog = new SaveFileDialog
            {
                FileName = ProjectInfo.ArgumentModel.TopClaim.ModelElement.Name + ".uc2ct",
                Filter = "UC2CT Files(*.uc2ct)|*.uc2ct",
                InitialDirectory = Properties.Settings.Default.ProjectPath,
                Title = Properties.Resources.MSG_SELECT_SAVE_FILE,
                RestoreDirectory = true,
                OverwritePrompt = true,
                CheckPathExists = true
            };

            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                Properties.Resources.Culture = prevCulture;
                return;
            }

            // The saved culture is restored before writing, so it no longer depends on
            // ResetCulture.
            Properties.Resources.Culture = prevCulture;

            SaveProject(saveFileDialog.FileName);

            PathEditBox.Text = ProjectInfo.ProjectPath;
        }

        /// <summary>
        /// The path and the Dirty reset come after Serialize. If Serialize throws, the project
        /// keeps its old path and stays dirty.
        /// </summary>
        private void SaveProject(string path)
        {
            var exporter = new BinaryExporter();
            exporter.Serialize(path, ProjectInfo);

            ProjectInfo.ProjectPath = path;
            Properties.Settings.Default.ProjectPath = Path.GetDirectoryName(path);
            ProjectInfo.ArgumentModel.Dirty = false;

            UpdateSaveButton();
        }


        /// <summary>
        /// Returns true when the current project may be replaced. For example: the project is
        /// dirty, the user answers Yes, and it has no path, so Save As opens. If the user cancels
        /// Save As, Dirty is still true and false is returned. Answering No reaches the final
        /// return true, and the unsaved changes are dropped.
        /// </summary>
        private bool SaveProjectForOpeningNewProject()
        {
            if (!ProjectInfo.ArgumentModel.Dirty)
                return true;

            switch (MessageBox.Show(Properties.Resources.MSG_CONFIRM_SAVE,
                       Properties.Resources.LABEL_UC2CT, MessageBoxButtons.YesNoCancel,
                       MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
            {
                case DialogResult.Cancel:
                    return false;
                case DialogResult.Yes:
                    // A project that has never been saved has a null ProjectPath, so Save As is
                    // needed to choose a file.
                    if (ProjectInfo.ProjectPath != null)
                    {
                        SaveProject(ProjectInfo.ProjectPath);
                    }
                    else
                    {
                        ClickSaveAsButton(null, null);
                    }
                    // A cancelled Save As leaves the project unsaved: keep it open.
                    return !ProjectInfo.ArgumentModel.Dirty;
            }

            return true;
        }

        private void ClickDeleteElementButton(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.DeleteElement();
            UpdateSaveButton();
        }

        /// <summary>
        /// Writes the argument tree, starting from the top claim, as an XMI document to a file the
        /// user picks.
        /// </summary>
        private void ClickExportXMIButton(object sender, RibbonControlEventArgs e)
        {
            var prevCulture = Globals.ThisAddIn.ResetCulture();

            var saveFileDialog = new SaveFileDialog
            {
                FileName = ProjectInfo.ArgumentModel.TopClaim.ModelElement.Name + ".xmi",
                Filter = "XMI Files(*.xmi)|*.xmi",
                InitialDirectory = Properties.Settings.Default.ProjectPath,
                Title = Properties.Resources.MSG_SELECT_SAVE_FILE,
                RestoreDirectory = true,
                OverwritePrompt = true,
                CheckPathExists = true
            };

            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                Properties.Resources.Culture = prevCulture;
                return;
            }

            Properties.Resources.Culture = prevCulture;

            // The export folder becomes the default folder for the next open or save dialog.
            Properties.Settings.Default.ProjectPath = Path.GetDirectoryName(saveFileDialog.FileName);

            var exporter = new XMIExporter();
            var xDocument = exporter.Export(ProjectInfo.ArgumentModel.TopClaim);
            xDocument.Save(saveFileDialog.FileName, SaveOptions.None);
        }

        /// <summary>
        /// When the project is dirty, Save needs a known path while Save As needs nothing more.
        /// When the project is clean, both are disabled.
        /// </summary>
        public void UpdateSaveButton()
        {
            if (ProjectInfo.ArgumentModel.Dirty)
            {
                SaveButton.Enabled = ProjectInfo.ProjectPath != null;
                SaveAsButton.Enabled = true;
            }
            else
            {
                SaveButton.Enabled = false;
                SaveAsButton.Enabled = false;
            }
        }

        /// <summary>
        /// Risk decomposition and deletion depend on the objects currently selected in the sheet,
        /// so their IDs are read again for each check. Export and the risk-definition update only
        /// need a top claim to exist.
        /// </summary>
        public void UpdateEditButtons()
        {
            ArchitectureDecompositionButton.Enabled = ProjectInfo.ArgumentModel.CanDecomposeByArchitecture();
            QualityDecompositionButton.Enabled = ProjectInfo.ArgumentModel.CanDecomposeByQuality();
            RiskDecompositionButton.Enabled =
                ProjectInfo.ArgumentModel.CanDecomposeByRisk(Globals.ThisAddIn.GetSelectedObjectIDs());
            DeleteElementButton.Enabled =
                ProjectInfo.ArgumentModel.CanDeleteElement(Globals.ThisAddIn.GetSelectedObjectIDs());
            ExportXMIButton.Enabled = ProjectInfo.ArgumentModel.TopClaim != null;
            UpdateRiskDefinitionButton.Enabled = ProjectInfo.ArgumentModel.TopClaim !=null;
        }

        #endregion

        #region Common Function

        /// <summary>
        /// Selects the first item whose Tag equals language. If no item matches, the current
        /// selection is left unchanged.
        /// </summary>
        private void SelectLanguage(string language)
        {
            foreach (var item in LanguageDropDown.Items.Where(item => (string)item.Tag == language))
            {
                LanguageDropDown.SelectedItem = item;
                break;
            }
        }

        #endregion

        /// <summary>
        /// Any text typed into the box is replaced by the project path, so the box only displays
        /// the path.
        /// </summary>
        private void PathEditBox_TextChanged(object sender, RibbonControlEventArgs e)
        {
            PathEditBox.Text = ProjectInfo.ProjectPath;
        }

        #endregion

        /// <summary>
        /// Reloads risk definitions from a folder the user picks, then updates the argument's risks
        /// and redraws. This handler does not store the chosen folder in the DefinitionPath
        /// setting.
        /// </summary>
        private void ClickUpdateRiskDefinitionButton(object sender, RibbonControlEventArgs e)
        {
            var prevCulture = Globals.ThisAddIn.ResetCulture();
            var definitionFolderSelectionDialog = new FolderBrowserDialog
            {
                Description = Properties.Resources.MSG_SELECT_DEFINITION_FOLDER,
                SelectedPath = Properties.Settings.Default.DefinitionPath,
                ShowNewFolderButton = true
            };

            if (definitionFolderSelectionDialog.ShowDialog() != DialogResult.OK)
            {
                Properties.Resources.Culture = prevCulture;
                return;
            }

            Properties.Resources.Culture = prevCulture;

            try
            {
                ProjectInfo.DefinitionModel.ReloadRiskDefinition(definitionFolderSelectionDialog.SelectedPath);
                ProjectInfo.ArgumentModel.UpdateRiskDefinitions();
                PresentationManager.Draw();
                // Runs after the model update and the redraw, in the order shown.
                ProjectInfo.DefinitionModel.PostReloadRiskDefinition();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.LABEL_UC2CT, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Properties.Resources.Culture = prevCulture;
            }
        }
    }
}
