/*
 * Runs the add-in end to end on the Excel Application object each test creates: ThisAddIn is
 * started on it, and the single ribbon its Load returns is kept. Each test then presses ribbon
 * buttons, selects cells and enters values as a user would, and checks both the sheet cells and
 * the project model reached through Globals. Helpers read a cell by row and column or find the one
 * cell holding a text, so checks follow the drawn layout instead of fixed addresses. NewProject
 * repeats what the new-project button does after its dialogs, and DecomposeByRisk chains the
 * architecture, quality and risk decompositions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools.Ribbon;
using UC2CT.Model.Argument;
using UC2CT.Model.Definition.Architecture;
using UC2CT.Model.Project;
using UC2CT.Properties;
using UC2CT.Service;
using Xunit;

namespace UC2CT.Tests
{
    /// <summary>
    /// The add-in started on the Excel stand-in as the host starts it, each job run from the ribbon and the sheet.
    /// The tests share Globals and Resources.Culture, so they stay in this one class and run one after the other.
    /// </summary>
    public class AddInTest
    {
        /// <summary>
        /// Taken from the base directory of the test domain, so the example definition files must
        /// sit next to the test assembly.
        /// </summary>
        private static readonly string Example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example");

        /// <summary>
        /// xUnit makes a new instance of this class for each test, so each test starts with its own
        /// application and sheet.
        /// </summary>
        private readonly Application _application = new Application();
        private readonly Worksheet _sheet;
        private readonly RibbonUC2CT _ribbon;

        public AddInTest()
        {
            // Clearing the culture an earlier test set makes resource lookups fall back to the
            // thread's UI culture before the add-in loads its ribbon.
            Resources.Culture = null;
            _sheet = (Worksheet)_application.ActiveSheet;
            // Single fails the test unless Load made exactly one ribbon.
            _ribbon = (RibbonUC2CT)new ThisAddIn(new ApplicationFactory(_application), null).Load().Single();
        }

        /// <summary>
        /// Read through Globals on each use, because LoadProject replaces the ProjectInfo; the save
        /// test checks that the object after loading is a different one.
        /// </summary>
        private static ProjectInfo Project => Globals.ThisAddIn.ProjectInfo;

        /// <summary>
        /// Cast to object so Contains and Count can check strings and numbers in the same sequence.
        /// </summary>
        private IEnumerable<object> Texts => _sheet.Cells.Cast<Range>().Select(cell => (object)cell.Value2);

        private object Value(int row, int column) => _sheet.Cells[row, column].Value2;

        /// <summary>
        /// Single throws when no cell or more than one cell holds the text, so each text looked up
        /// must appear once on the sheet.
        /// </summary>
        private Range CellWith(string text) => _sheet.Cells.Cast<Range>().Single(cell => Equals(cell.Value2, text));

        /// <summary>
        /// The found cells are joined into one range and selected together, as when a user selects
        /// several goals at once; the selection is what the risk and delete buttons are enabled by
        /// in later tests.
        /// </summary>
        private void Select(params string[] texts) => _application.Union(texts.Select(CellWith).ToArray()).Select();

        private static string NewFolder()
        {
            // A Guid name gives each call a new empty folder under the temp path.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        }

        /// <summary>
        /// What ClickNewProjectButton does once its folder and language dialogs are answered.
        /// </summary>
        private void NewProject(string language)
        {
            // The language is set, and the culture changed, before CreateTopGoal and Draw, which
            // produce the goal texts that the Japanese test expects in Japanese.
            Project.Language = language;
            Project.DefinitionModel.LoadDefinitions(Example);
            Resources.Culture = new CultureInfo(language);
            Project.ArgumentModel.CreateTopGoal();
            Globals.ThisAddIn.PresentationManager.UpdateActiveSheet();
            Globals.ThisAddIn.PresentationManager.Draw();
            // Recomputes which buttons are enabled for the new project; the next test checks that
            // both decomposition buttons are on.
            _ribbon.UpdateEditButtons();
        }

        /// <summary>
        /// A new English project decomposed by architecture and by quality, then the given goals by risk.
        /// </summary>
        private void DecomposeByRisk(params string[] goals)
        {
            NewProject("en-US");
            // Both decompositions run first, because risk decomposition is offered only after
            // both, as RiskDecompositionIsOfferedOnlyForTerminalGoalsAfterBothDecompositions
            // shows.
            _ribbon.ArchitectureDecompositionButton.PerformClick();
            _ribbon.QualityDecompositionButton.PerformClick();
            Select(goals);
            _ribbon.RiskDecompositionButton.PerformClick();
        }

        [Fact]
        public void StartEnablesOnlyNewAndOpenAndListsJapaneseSelectedAndEnglish()
        {
            // Controls lists tabs, groups and their items in shown order, so the expected array
            // also checks the order of the two enabled buttons.
            var enabled = _ribbon.Controls.OfType<RibbonButton>().Where(button => button.Enabled).Select(button => button.Name);

            Assert.Equal(new[] { "NewProjectButton", "OpenProjectButton" }, enabled);
            // Tags hold culture names; Japanese is listed first and is selected at start although
            // Resources.Culture was cleared.
            Assert.Equal(new object[] { "ja-JP", "en-US" }, _ribbon.LanguageDropDown.Items.Select(item => item.Tag));
            Assert.Equal("ja-JP", _ribbon.LanguageDropDown.SelectedItem.Tag);
        }

        [Fact]
        public void NewProjectDrawsTheTopGoalIntoAProtectedSheet()
        {
            NewProject("en-US");

            // Column 2 holds the top goal: its caption in row 2, its text in row 3 and a number in
            // row 4 that starts at 0.0.
            Assert.Equal("Top goal", Value(2, 2));
            Assert.Equal("Web shop satisfies Dependability", Value(3, 2));
            Assert.Equal(0.0, Value(4, 2));
            Assert.True(_sheet.ProtectContents);
            Assert.True(_ribbon.ArchitectureDecompositionButton.Enabled);
            Assert.True(_ribbon.QualityDecompositionButton.Enabled);
        }

        [Fact]
        public void BrokenDefinitionFileIsNamedInTheError()
        {
            // All example files are copied and only the quality file is replaced with an empty
            // root, so the failure can come from that file alone.
            var folder = NewFolder();
            foreach (var file in Directory.GetFiles(Example))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            File.WriteAllText(Path.Combine(folder, "QualityDefinition.xml"), "<qualities />");

            var error = Assert.Throws<FormatException>(() => Project.DefinitionModel.LoadDefinitions(folder));

            // The message starts with the file name and a colon, so the user sees which file to
            // fix.
            Assert.StartsWith("QualityDefinition.xml:", error.Message);
        }

        [Fact]
        public void ArchitectureDecompositionMakesGoalsPerNodesAndRelationsTypeAndInstance()
        {
            NewProject("en-US");

            _ribbon.ArchitectureDecompositionButton.PerformClick();

            Assert.Equal("Argument over each instance", Value(2, 11));
            Assert.Contains("All nodes satisfy Dependability", Texts);
            Assert.Contains("All relations satisfy Dependability", Texts);
            foreach (var goal in new[] { "Server", "Client", "Network", "Shop server", "Browser", "(Browser, Shop server)" })
            {
                Assert.Contains(goal + " satisfies Dependability", Texts);
            }
            Assert.False(_ribbon.ArchitectureDecompositionButton.Enabled);

            // Instances added to a definition are found by their ids, also when they share a name.
            var definition = new ArchitectureDefinitionModel();
            // All four instances share the name Server and differ only by id; Same checks that the
            // very object added is returned, not another one with that name.
            var node = new NodeInstance { Id = "n2", Name = "Server" };
            var relation = new RelationInstance { Id = "r2", Name = "Server" };
            definition.AddNodeInstances(new[] { new NodeInstance { Id = "n1", Name = "Server" }, node });
            definition.AddRelationInstances(new[] { new RelationInstance { Id = "r1", Name = "Server" }, relation });
            Assert.Same(node, definition.GetModelInstanceById("n2"));
            Assert.Same(relation, definition.GetModelInstanceById("r2"));
        }

        [Fact]
        public void QualityDecompositionMakesAGoalPerAttribute()
        {
            NewProject("en-US");

            _ribbon.QualityDecompositionButton.PerformClick();

            Assert.Equal("Argument over each quality attribute", Value(2, 5));
            Assert.Equal("Web shop satisfies Availability", Value(3, 5));
            Assert.Equal("Web shop satisfies Integrity", Value(5, 5));
            Assert.False(_ribbon.QualityDecompositionButton.Enabled);
        }

        [Fact]
        public void SelectedTerminalGoalsAreDecomposedByEachRiskAndDeviation()
        {
            DecomposeByRisk("Shop server satisfies Availability", "Browser satisfies Integrity");

            Assert.Contains("Shop server satisfies Availability against Outage", Texts);
            Assert.Contains("Shop server satisfies Availability against No answer", Texts);
            Assert.Contains("Browser satisfies Integrity against Tampering", Texts);
            // Risks follow the quality of each goal: Tampering is added under Browser's Integrity
            // goal but not under an Availability goal of Browser.
            Assert.DoesNotContain("Browser satisfies Availability against Tampering", Texts);
            Assert.Equal(8, Texts.OfType<string>().Count(text => text.StartsWith("Evidence for")));
        }

        [Fact]
        public void RiskDecompositionIsOfferedOnlyForTerminalGoalsAfterBothDecompositions()
        {
            NewProject("en-US");
            _ribbon.QualityDecompositionButton.PerformClick();
            Select("Web shop satisfies Availability");
            // With only the quality decomposition done, risk decomposition is not offered even for
            // a quality goal.
            Assert.False(_ribbon.RiskDecompositionButton.Enabled);

            _ribbon.ArchitectureDecompositionButton.PerformClick();
            Select("Web shop satisfies Availability");
            // After the architecture decomposition this goal has child goals, so it no longer
            // counts as terminal.
            Assert.False(_ribbon.RiskDecompositionButton.Enabled);

            Select("Shop server satisfies Availability");
            Assert.True(_ribbon.RiskDecompositionButton.Enabled);

            _ribbon.RiskDecompositionButton.PerformClick();
            // A goal made by risk decomposition is not offered again, so risk decompositions do
            // not nest.
            Select("Shop server satisfies Availability against Overload");
            Assert.False(_ribbon.RiskDecompositionButton.Enabled);
        }

        [Fact]
        public void EditedWeightAndAchievementRollUpAndOnlyEditableCellsTakeInput()
        {
            DecomposeByRisk("Shop server satisfies Availability");
            var deviation = CellWith("Shop server satisfies Availability against Wrong value");
            var risk = CellWith("Shop server satisfies Availability against Tampering");

            // Cells are reached relative to the found goal texts; EnterValue returns true when the
            // cell takes the value.
            Assert.True(_application.EnterValue(_sheet.Cells[deviation.Row + 1, deviation.Column + 1], 0.6));
            Assert.True(_application.EnterValue(_sheet.Cells[risk.Row, risk.Column - 2], 2.0));
            Assert.True(_application.EnterValue(_sheet.Cells[deviation.Row, deviation.Column + 1], "Load test report"));

            var goal = CellWith("Shop server satisfies Availability");
            // After weight 2.0 is entered, the cell right of it reads 4, and the test expects the
            // goal's achievement of 0.6 × 2 / 4 = 0.3 in the row below the goal, compared to ten
            // decimal places.
            Assert.Equal(4, Value(risk.Row, risk.Column - 1));
            Assert.Equal(0.6 * 2 / 4, (double)Value(goal.Row + 1, goal.Column), 10);
            // The text typed next to the deviation goal becomes the Content of the element whose
            // ID that cell carries.
            Assert.Equal("Load test report", Project.ArgumentModel.GetElement(_sheet.Cells[deviation.Row, deviation.Column + 1].ID).Content);
            // A goal text cell refuses input, so EnterValue returns false.
            Assert.False(_application.EnterValue(goal, "edited"));
            Assert.True(Project.ArgumentModel.Dirty);
        }

        [Fact]
        public void AchievementOutsideZeroToOneIsRefused()
        {
            var evidence = new Evidence { Achievement = 0.5 };

            // The refused set leaves the earlier value 0.5 in place.
            Assert.Throws<InvalidOperationException>(() => evidence.Achievement = 2);
            Assert.Equal(0.5, evidence.Achievement);
        }

        [Fact]
        public void OnlySelectedRiskGoalsAreDeleted()
        {
            DecomposeByRisk("Shop server satisfies Availability");
            Select("Shop server satisfies Availability");
            // Delete stays disabled while the selected goal is not one made by risk decomposition.
            Assert.False(_ribbon.DeleteElementButton.Enabled);

            Select("Shop server satisfies Availability against Outage");
            _ribbon.DeleteElementButton.PerformClick();

            Assert.DoesNotContain("Shop server satisfies Availability against Outage", Texts);
            // Deleting Outage also removes No answer, which the test expects to go with it, while
            // the sibling Overload stays.
            Assert.DoesNotContain("Shop server satisfies Availability against No answer", Texts);
            Assert.Contains("Shop server satisfies Availability against Overload", Texts);
            Assert.Equal(2, Texts.OfType<string>().Count(text => text.StartsWith("Evidence for")));
        }

        [Fact]
        public void RereadRiskDefinitionKeepsRisksWithTheirDeviationsAndRemovesTheOthers()
        {
            DecomposeByRisk("Shop server satisfies Availability");
            var broken = NewFolder();
            File.WriteAllText(Path.Combine(broken, "RiskDefinition.xml"),
                "<riskDefinition><deviations><deviation name='Too late' /></deviations><risks>" +
                "<risk name='Outage'><struct><deviation-ref>Too late</deviation-ref><deviation-ref>Gone</deviation-ref></struct></risk></risks></riskDefinition>");
            var folder = NewFolder();
            File.WriteAllText(Path.Combine(folder, "RiskDefinition.xml"),
                "<riskDefinition><deviations><deviation name='Too late' /><deviation name='Lost' /></deviations><risks>" +
                "<risk name='Overload'><struct><deviation-ref>Too late</deviation-ref></struct></risk>" +
                "<risk name='Outage'><struct><deviation-ref>Too late</deviation-ref></struct></risk>" +
                "<risk name='Tampering'><struct><deviation-ref>Lost</deviation-ref></struct></risk></risks></riskDefinition>");

            // A file that fails to load leaves the definition as it was, so Outage is seen to lose a deviation.
            Assert.Throws<FormatException>(() => Project.DefinitionModel.ReloadRiskDefinition(broken));

            // What ClickUpdateRiskDefinitionButton does once its folder dialog is answered.
            Project.DefinitionModel.ReloadRiskDefinition(folder);
            // Same order as the update button: reload the definition, update the argument, redraw,
            // then finish the reload.
            Project.ArgumentModel.UpdateRiskDefinitions();
            Globals.ThisAddIn.PresentationManager.Draw();
            Project.DefinitionModel.PostReloadRiskDefinition();

            var kept = Project.ArgumentModel.GetElement(CellWith("Shop server satisfies Availability against Overload").ID);
            // The kept goal now points to the Overload risk of the newly read definition, not to
            // the one read before.
            Assert.Same(Project.DefinitionModel.RiskDefinitionModel.GetRisk("Overload"), kept.RiskElement);
            // Tampering and Outage no longer appear under the goal while Overload does.
            Assert.DoesNotContain("Shop server satisfies Availability against Tampering", Texts);
            Assert.DoesNotContain("Shop server satisfies Availability against Outage", Texts);
        }

        [Fact]
        public void SavedProjectOpensWithItsModelLanguageAndPath()
        {
            NewProject("ja-JP");
            _ribbon.QualityDecompositionButton.PerformClick();
            var path = Path.Combine(NewFolder(), "shop.uc2ct");
            Project.ProjectPath = path;
            // The save button's state is recomputed after the path is set by hand.
            _ribbon.UpdateSaveButton();

            _ribbon.SaveButton.PerformClick();
            // The project before loading is kept to compare it with the one LoadProject puts in
            // its place.
            var saved = Project;
            Globals.ThisAddIn.LoadProject(path);

            // Saving clears Dirty on the saved model.
            Assert.False(saved.ArgumentModel.Dirty);
            Assert.NotSame(saved, Project);
            Assert.Equal("ja-JP", Project.Language);
            Assert.Equal(path, Project.ProjectPath);
            // The child claims come back with Japanese texts, so both the model and its language
            // were stored.
            Assert.Equal(new[] { "Web shopはAvailabilityを満たす", "Web shopはIntegrityを満たす" },
                Project.ArgumentModel.TopClaim.ChildClaims.Select(claim => claim.Content));

            // A file that holds anything but a project's types is refused before it is created.
            var foreign = Path.Combine(NewFolder(), "foreign.uc2ct");
            using (var stream = File.Create(foreign))
            {
                new BinaryFormatter().Serialize(stream, new Version(1, 2));
            }
            // A file holding a serialized Version is refused with a SerializationException.
            Assert.Throws<SerializationException>(() => Globals.ThisAddIn.LoadProject(foreign));
        }

        [Fact]
        public void ExportedXmiHoldsTheClaimsStrategiesAndTheirLinks()
        {
            NewProject("en-US");
            _ribbon.QualityDecompositionButton.PerformClick();

            var document = new XMIExporter().Export(Project.ArgumentModel.TopClaim);

            var types = document.Root.Elements("argumentElement").Select(element => (string)element.Attribute(XMIExporter.nsXsi + "type")).ToList();
            Assert.Equal("Web shop", (string)document.Root.Attribute("id"));
            // Three claims: the top goal and the two quality goals under it, as the save test also
            // lists two child claims.
            Assert.Equal(3, types.Count(type => type == "ARM:Claim"));
            Assert.Equal(1, types.Count(type => type == "ARM:ArgumentReasoning"));
            Assert.Equal(2, types.Count(type => type == "ARM:AssertedInference"));
            Assert.Equal(1, types.Count(type => type == "ARM:AssertedContext"));
        }

        [Fact]
        public void ProjectLanguageDecidesTheTextAndTheDropDownSwitchesIt()
        {
            NewProject("ja-JP");
            Assert.Equal("トップゴール", Value(2, 2));
            Assert.Equal("Web shopはDependabilityを満たす", Value(3, 2));

            // Items[1] is the English entry seen in the first test; Choose raises
            // SelectionChanged, which sets the project language and redraws the sheet.
            _ribbon.LanguageDropDown.Choose(_ribbon.LanguageDropDown.Items[1].Label);

            Assert.Equal("en-US", Project.Language);
            Assert.Equal("Top goal", Value(2, 2));
        }

        [Fact]
        public void PathBoxPutsTheProjectPathBack()
        {
            Project.ProjectPath = "shop.uc2ct";

            _ribbon.PathEditBox.EnterText("typed");

            // The box again shows the project path after the user types, since setting ProjectPath
            // alone changes nothing in the box.
            Assert.Equal("shop.uc2ct", _ribbon.PathEditBox.Text);
        }
    }
}
