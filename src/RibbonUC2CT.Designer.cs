using Microsoft.Office.Tools.Ribbon;

namespace UC2CT
{
    partial class RibbonUC2CT : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RibbonUC2CT()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RibbonUC2CT));
            this.TabUC2CT = this.Factory.CreateRibbonTab();
            this.ProjectGroup = this.Factory.CreateRibbonGroup();
            this.NewProjectButton = this.Factory.CreateRibbonButton();
            this.OpenProjectButton = this.Factory.CreateRibbonButton();
            this.separator1 = this.Factory.CreateRibbonSeparator();
            this.SaveButton = this.Factory.CreateRibbonButton();
            this.SaveAsButton = this.Factory.CreateRibbonButton();
            this.separator2 = this.Factory.CreateRibbonSeparator();
            this.PathEditBox = this.Factory.CreateRibbonEditBox();
            this.LanguageDropDown = this.Factory.CreateRibbonDropDown();
            this.Decomposition = this.Factory.CreateRibbonGroup();
            this.ArchitectureDecompositionButton = this.Factory.CreateRibbonButton();
            this.QualityDecompositionButton = this.Factory.CreateRibbonButton();
            this.RiskDecompositionButton = this.Factory.CreateRibbonButton();
            this.EditGroup = this.Factory.CreateRibbonGroup();
            this.UpdateRiskDefinitionButton = this.Factory.CreateRibbonButton();
            this.DeleteElementButton = this.Factory.CreateRibbonButton();
            this.ToolGroup = this.Factory.CreateRibbonGroup();
            this.ExportXMIButton = this.Factory.CreateRibbonButton();
            this.TabUC2CT.SuspendLayout();
            this.ProjectGroup.SuspendLayout();
            this.Decomposition.SuspendLayout();
            this.EditGroup.SuspendLayout();
            this.ToolGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabUC2CT
            // 
            this.TabUC2CT.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.TabUC2CT.Groups.Add(this.ProjectGroup);
            this.TabUC2CT.Groups.Add(this.Decomposition);
            this.TabUC2CT.Groups.Add(this.EditGroup);
            this.TabUC2CT.Groups.Add(this.ToolGroup);
            resources.ApplyResources(this.TabUC2CT, "TabUC2CT");
            this.TabUC2CT.Name = "TabUC2CT";
            // 
            // ProjectGroup
            // 
            this.ProjectGroup.Items.Add(this.NewProjectButton);
            this.ProjectGroup.Items.Add(this.OpenProjectButton);
            this.ProjectGroup.Items.Add(this.separator1);
            this.ProjectGroup.Items.Add(this.SaveButton);
            this.ProjectGroup.Items.Add(this.SaveAsButton);
            this.ProjectGroup.Items.Add(this.separator2);
            this.ProjectGroup.Items.Add(this.PathEditBox);
            this.ProjectGroup.Items.Add(this.LanguageDropDown);
            resources.ApplyResources(this.ProjectGroup, "ProjectGroup");
            this.ProjectGroup.Name = "ProjectGroup";
            // 
            // NewProjectButton
            // 
            resources.ApplyResources(this.NewProjectButton, "NewProjectButton");
            this.NewProjectButton.Name = "NewProjectButton";
            this.NewProjectButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ClickNewProjectButton);
            // 
            // OpenProjectButton
            // 
            resources.ApplyResources(this.OpenProjectButton, "OpenProjectButton");
            this.OpenProjectButton.Name = "OpenProjectButton";
            this.OpenProjectButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ClickOpenProjectButton);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            // 
            // SaveButton
            // 
            resources.ApplyResources(this.SaveButton, "SaveButton");
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ClickSaveButton);
            // 
            // SaveAsButton
            // 
            resources.ApplyResources(this.SaveAsButton, "SaveAsButton");
            this.SaveAsButton.Name = "SaveAsButton";
            this.SaveAsButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ClickSaveAsButton);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            // 
            // PathEditBox
            // 
            resources.ApplyResources(this.PathEditBox, "PathEditBox");
            this.PathEditBox.Name = "PathEditBox";
            this.PathEditBox.TextChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.PathEditBox_TextChanged);
            // 
            // LanguageDropDown
            // 
            resources.ApplyResources(this.LanguageDropDown, "LanguageDropDown");
            this.LanguageDropDown.Name = "LanguageDropDown";
            this.LanguageDropDown.ShowItemImage = false;
            this.LanguageDropDown.ShowItemLabel = false;
            this.LanguageDropDown.ItemsLoading += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.LoadLanguageItems);
            this.LanguageDropDown.SelectionChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SelectedLanguageItemsChanged);
            // 
            // Decomposition
            // 
            this.Decomposition.Items.Add(this.ArchitectureDecompositionButton);
            this.Decomposition.Items.Add(this.QualityDecompositionButton);
            this.Decomposition.Items.Add(this.RiskDecompositionButton);
            resources.ApplyResources(this.Decomposition, "Decomposition");
            this.Decomposition.Name = "Decomposition";
            // 
            // ArchitectureDecompositionButton
            // 
            resources.ApplyResources(this.ArchitectureDecompositionButton, "ArchitectureDecompositionButton");
            this.ArchitectureDecompositionButton.Name = "ArchitectureDecompositionButton";
            this.ArchitectureDecompositionButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ClickArchitectureDecompositionButton);
            // 
            // QualityDecompositionButton
            // 
            resources.ApplyResources(this.QualityDecompositionButton, "QualityDecompositionButton");
            this.QualityDecompositionButton.Name = "QualityDecompositionButton";
            this.QualityDecompositionButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ClickQualityDecompositionButton);
            // 
            // RiskDecompositionButton
            // 
            resources.ApplyResources(this.RiskDecompositionButton, "RiskDecompositionButton");
            this.RiskDecompositionButton.Name = "RiskDecompositionButton";
            this.RiskDecompositionButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ClickRiskDecompositionButton);
            // 
            // EditGroup
            // 
            this.EditGroup.Items.Add(this.UpdateRiskDefinitionButton);
            this.EditGroup.Items.Add(this.DeleteElementButton);
            resources.ApplyResources(this.EditGroup, "EditGroup");
            this.EditGroup.Name = "EditGroup";
            // 
            // UpdateRiskDefinitionButton
            // 
            resources.ApplyResources(this.UpdateRiskDefinitionButton, "UpdateRiskDefinitionButton");
            this.UpdateRiskDefinitionButton.Name = "UpdateRiskDefinitionButton";
            this.UpdateRiskDefinitionButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ClickUpdateRiskDefinitionButton);
            // 
            // DeleteElementButton
            // 
            resources.ApplyResources(this.DeleteElementButton, "DeleteElementButton");
            this.DeleteElementButton.Name = "DeleteElementButton";
            this.DeleteElementButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ClickDeleteElementButton);
            // 
            // ToolGroup
            // 
            this.ToolGroup.Items.Add(this.ExportXMIButton);
            resources.ApplyResources(this.ToolGroup, "ToolGroup");
            this.ToolGroup.Name = "ToolGroup";
            // 
            // ExportXMIButton
            // 
            resources.ApplyResources(this.ExportXMIButton, "ExportXMIButton");
            this.ExportXMIButton.Name = "ExportXMIButton";
            this.ExportXMIButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ClickExportXMIButton);
            // 
            // RibbonUC2CT
            // 
            this.Name = "RibbonUC2CT";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.TabUC2CT);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.LoadRibbonUC2CT);
            this.TabUC2CT.ResumeLayout(false);
            this.TabUC2CT.PerformLayout();
            this.ProjectGroup.ResumeLayout(false);
            this.ProjectGroup.PerformLayout();
            this.Decomposition.ResumeLayout(false);
            this.Decomposition.PerformLayout();
            this.EditGroup.ResumeLayout(false);
            this.EditGroup.PerformLayout();
            this.ToolGroup.ResumeLayout(false);
            this.ToolGroup.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        internal RibbonTab TabUC2CT;
        internal RibbonGroup ProjectGroup;
        internal RibbonButton NewProjectButton;
        internal RibbonDropDown LanguageDropDown;
        internal RibbonGroup ToolGroup;
        internal RibbonButton OpenProjectButton;
        internal RibbonSeparator separator1;
        internal RibbonButton SaveButton;
        internal RibbonButton SaveAsButton;
        internal RibbonGroup Decomposition;
        internal RibbonButton ArchitectureDecompositionButton;
        internal RibbonButton QualityDecompositionButton;
        internal RibbonButton ExportXMIButton;
        internal RibbonButton RiskDecompositionButton;
        internal RibbonGroup EditGroup;
        internal RibbonButton DeleteElementButton;
        internal RibbonEditBox PathEditBox;
        internal RibbonSeparator separator2;
        internal RibbonButton UpdateRiskDefinitionButton;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
    internal sealed class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }

        internal RibbonUC2CT Ribbon1
        {
            get { return this.GetRibbon<RibbonUC2CT>(); }
        }
    }
}
