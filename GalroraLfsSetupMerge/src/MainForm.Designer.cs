using System.ComponentModel;
using System.Windows.Forms;

namespace Galrora.LfsSetupMerge
{
    partial class MainForm
    {
        private IContainer components;
        private System.Windows.Forms.GroupBox SelectionGroup;
        private System.Windows.Forms.ComboBox CarSelection;
        private System.Windows.Forms.CheckedListBox SetupFileList;
        private System.Windows.Forms.Button MergeButton;
        private System.Windows.Forms.GroupBox PathGroup;
        private System.Windows.Forms.Button PathButton;
        private System.Windows.Forms.TextBox PathTextBox;
        private System.Windows.Forms.FolderBrowserDialog DirectoryLookup;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SelectionGroup = new System.Windows.Forms.GroupBox();
            this.SetupFileList = new System.Windows.Forms.CheckedListBox();
            this.CarSelection = new System.Windows.Forms.ComboBox();
            this.MergeButton = new System.Windows.Forms.Button();
            this.PathGroup = new System.Windows.Forms.GroupBox();
            this.PathButton = new System.Windows.Forms.Button();
            this.PathTextBox = new System.Windows.Forms.TextBox();
            this.DirectoryLookup = new System.Windows.Forms.FolderBrowserDialog();
            this.SelectionGroup.SuspendLayout();
            this.PathGroup.SuspendLayout();
            this.SuspendLayout();

            this.SelectionGroup.Controls.Add(this.SetupFileList);
            this.SelectionGroup.Controls.Add(this.CarSelection);
            this.SelectionGroup.Enabled = false;
            this.SelectionGroup.Location = new System.Drawing.Point(12, 66);
            this.SelectionGroup.Name = "SelectionGroup";
            this.SelectionGroup.Size = new System.Drawing.Size(505, 306);
            this.SelectionGroup.TabIndex = 1;
            this.SelectionGroup.TabStop = false;
            this.SelectionGroup.Text = "Setups For Car Type";

            this.SetupFileList.CheckOnClick = true;
            this.SetupFileList.FormattingEnabled = true;
            this.SetupFileList.Location = new System.Drawing.Point(6, 27);
            this.SetupFileList.MultiColumn = true;
            this.SetupFileList.Name = "SetupFileList";
            this.SetupFileList.Size = new System.Drawing.Size(493, 274);
            this.SetupFileList.Sorted = true;
            this.SetupFileList.TabIndex = 1;
            this.SetupFileList.ItemCheck +=
                new System.Windows.Forms.ItemCheckEventHandler(this.SetupFileList_ItemCheck);

            this.CarSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CarSelection.FormattingEnabled = true;
            this.CarSelection.Location = new System.Drawing.Point(124, 0);
            this.CarSelection.Name = "CarSelection";
            this.CarSelection.Size = new System.Drawing.Size(83, 21);
            this.CarSelection.TabIndex = 0;
            this.CarSelection.SelectedIndexChanged +=
                new System.EventHandler(this.CarSelection_SelectedIndexChanged);

            this.MergeButton.Enabled = false;
            this.MergeButton.Location = new System.Drawing.Point(395, 378);
            this.MergeButton.Name = "MergeButton";
            this.MergeButton.Size = new System.Drawing.Size(122, 28);
            this.MergeButton.TabIndex = 2;
            this.MergeButton.Text = "Merge Selected";
            this.MergeButton.UseVisualStyleBackColor = true;
            this.MergeButton.Click += new System.EventHandler(this.MergeButton_Click);

            this.PathGroup.Controls.Add(this.PathButton);
            this.PathGroup.Controls.Add(this.PathTextBox);
            this.PathGroup.Location = new System.Drawing.Point(12, 12);
            this.PathGroup.Name = "PathGroup";
            this.PathGroup.Size = new System.Drawing.Size(505, 48);
            this.PathGroup.TabIndex = 0;
            this.PathGroup.TabStop = false;
            this.PathGroup.Text = "LFS Setup Directory";

            this.PathButton.Location = new System.Drawing.Point(467, 19);
            this.PathButton.Name = "PathButton";
            this.PathButton.Size = new System.Drawing.Size(32, 20);
            this.PathButton.TabIndex = 1;
            this.PathButton.Text = "...";
            this.PathButton.UseVisualStyleBackColor = true;
            this.PathButton.Click += new System.EventHandler(this.PathButton_Click);

            this.PathTextBox.Location = new System.Drawing.Point(6, 19);
            this.PathTextBox.Name = "PathTextBox";
            this.PathTextBox.ReadOnly = true;
            this.PathTextBox.Size = new System.Drawing.Size(455, 20);
            this.PathTextBox.TabIndex = 0;

            this.DirectoryLookup.ShowNewFolderButton = false;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 420);
            this.Controls.Add(this.PathGroup);
            this.Controls.Add(this.MergeButton);
            this.Controls.Add(this.SelectionGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "MainForm";
            this.Text = "LFS Setup Merge Tool";
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.SelectionGroup.ResumeLayout(false);
            this.PathGroup.ResumeLayout(false);
            this.PathGroup.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
