/*
 * Lets the user choose a settings directory, lists the setup files in it that match the car type
 * picked in the combo box, and merges the checked setups into a new one. On the first Activated
 * event the combo box is filled with every CarTypeEnum value and the folder dialog opens. Picking
 * a folder enables the list and merge button and rebuilds the list, as does changing the car type.
 * _availableSetups maps each displayed name to its file and is filled and cleared together with
 * the list box. The ItemCheck handling keeps the AllItems entry and the individual boxes in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galrora.LFS.File.Setup;
using Galrora.LFS.File.Setup.Merge;
using Galrora.LFS.File.Setup.Storage;

// ReSharper disable LocalizableElement
namespace Galrora.LfsSetupMerge
{
    // ReSharper disable once RedundantNameQualifier
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Construction

        /// <summary>
        /// Select-all entry, added ahead of the first matching setup and mapped to a null file; it
        /// is skipped when the checked setups are read.
        /// </summary>
        private const string AllItems = "[All Items]";
        private Dictionary<string, FileInfo> _availableSetups = new Dictionary<string, FileInfo>();
        /// <summary>
        /// Set on the first activation, even when that fails, so later activations never reopen the
        /// folder dialog or repeat the error.
        /// </summary>
        private bool _isInitialised;

        public MainForm()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        public CarTypeEnum CurrentCarType
        {
            // The combo box's DataSource is the array of enum values, so SelectedValue is the enum
            // itself; before DataSource is set it is null and this cast throws.
            get { return (CarTypeEnum) this.CarSelection.SelectedValue; }
        }

        #endregion

        #region Non Public Methods

        private void SelectNewLFSDirectory()
        {
            this.DirectoryLookup.Description = "Select the path of your LFS Settings directory.";
            // Only an OK result changes anything; cancelling keeps the previous path, enabled
            // state and list.
            if (this.DirectoryLookup.ShowDialog(this) == DialogResult.OK)
            {
                this.PathTextBox.Text = this.DirectoryLookup.SelectedPath;
                this.MergeButton.Enabled = true;
                this.SelectionGroup.Enabled = true;
                this.RefreshSetupList();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Re-reads the setup list for the current directory and the selected car type.
        /// </summary>
        public void RefreshSetupList()
        {
            this.ClearSetupList();
            // Setting the combo box DataSource raises SelectedIndexChanged before any path is
            // chosen; this early return keeps that call from reading CurrentCarType.
            if (this.PathTextBox.Text.Length == 0)
            {
                return;
            }
            DirectoryInfo di = new DirectoryInfo(this.PathTextBox.Text);
            // Only files directly in the folder are examined; each is tried as a setup in turn.
            FileInfo[] setupFiles = di.GetFiles();
            foreach (FileInfo fi in setupFiles)
            {
                try
                {
                    CarTypeEnum carType;
                    string setupName;
                    // A file that GetSetupInfo throws on, or whose name is already listed, lands
                    // in the catch below and is left out.
                    SetupFileManager.GetSetupInfo(fi, out carType, out setupName);
                    if (carType == this.CurrentCarType)
                    {
                        // Adding AllItems only on the first match means an empty list, and so the
                        // warning below, when nothing matches.
                        if (this.SetupFileList.Items.Count == 0)
                        {
                            this.AddSetupToList(AllItems, null);
                        }
                        this.AddSetupToList(setupName, fi);
                    }
                }
                catch
                {
                    /* Any errors just ignore the file as invalid. */
                }
            }
            if (this.SetupFileList.Items.Count == 0)
            {
                Program.DisplayInformation("No setup files found in that directory.", this.Text,
                                           MessageBoxIcon.Warning);
            }
        }

        private void AddSetupToList(string setupName, FileInfo fi)
        {
            // Dictionary.Add runs first, so a duplicate setup name throws before the list is
            // touched and list and dictionary stay in step.
            this._availableSetups.Add(setupName, fi);
            this.SetupFileList.Items.Add(setupName);
        }

        /// <summary>
        /// Removes the current list of setups.
        /// </summary>
        public void ClearSetupList()
        {
            this.SetupFileList.Items.Clear();
            this._availableSetups.Clear();
        }

        private List<Setup> GetSelectedSetupFiles()
        {
            // The list box is sorted, so AllItems need not be at index 0 and is looked up; on an
            // empty list this gives -1 and the loop does not run.
            int allIndex = this.SetupFileList.Items.IndexOf(AllItems);
            List<Setup> setupList = new List<Setup>();
            for (int count = this.SetupFileList.Items.Count, i = 0; i < count; i++)
            {
                if (i == allIndex)
                    continue;

                if (!this.SetupFileList.GetItemChecked(i))
                    continue;

                string key = this.SetupFileList.Items[i].ToString();
                FileInfo fi = this._availableSetups[key];
                // Each checked file is read in full here; one failing read ends the whole merge
                // through MergeButton_Click's catch.
                setupList.Add(SetupFileManager.ReadSetup(fi.FullName));
            }
            return setupList;
        }

        /// <summary>
        /// True while SetupListChecked changes boxes itself, so the ItemCheck events those changes
        /// raise are ignored instead of recursing.
        /// </summary>
        private bool _isInItemCheck;

        /// <summary>
        /// ItemCheck fires before the box changes, so item e.Index still reads its old state while
        /// all others read their current state.
        /// </summary>
        private void SetupListChecked(ItemCheckEventArgs e)
        {
            int allIndex = this.SetupFileList.Items.IndexOf(AllItems);
            int itemCount = this.SetupFileList.Items.Count;
            // Toggling AllItems copies its new state to every other entry.
            if (e.Index == allIndex)
            {
                this._isInItemCheck = true;
                try
                {
                    for (int i = 0; i < itemCount; i++)
                    {
                        if (i != e.Index)
                        {
                            this.SetupFileList.SetItemChecked(i, e.NewValue == CheckState.Checked);
                        }
                    }
                }
                finally
                {
                    this._isInItemCheck = false;
                }
            }
            else
            {
                this._isInItemCheck = true;
                try
                {
                    // Unchecking any single entry clears AllItems.
                    if (e.NewValue != CheckState.Checked)
                    {
                        this.SetupFileList.SetItemChecked(allIndex, false);
                    }
                    else
                    {
                        // Example: with A and B checked and C being checked, C still reads
                        // unchecked but is e.Index, so allChecked stays true and AllItems is
                        // checked; if B were unchecked the loop stops with false.
                        bool allChecked = true;
                        for (int i = 0; i < itemCount; i++)
                        {
                            if (i == allIndex)
                                continue;
                            if (this.SetupFileList.GetItemChecked(i))
                                continue;
                            // This is _NOT_ the item we're looking at (still has the old value at this point)
                            // but it is any other item that is unchecked, so abort.
                            if (i != e.Index)
                            {
                                allChecked = false;
                                break;
                            }
                        }
                        this.SetupFileList.SetItemChecked(allIndex, allChecked);
                    }
                }
                finally
                {
                    this._isInItemCheck = false;
                }
            }
        }

        #endregion

        #region Event Handlers

        private void MainForm_Activated(object sender, EventArgs e)
        {
            try
            {
                if (this._isInitialised)
                    return;

                this._isInitialised = true;
                // Setting DataSource raises SelectedIndexChanged, whose refresh returns at once
                // because no path is set yet.
                this.CarSelection.DataSource = Enum.GetValues(typeof (CarTypeEnum));
                this.SelectNewLFSDirectory();
            }
            catch (Exception ex)
            {
                this._isInitialised = true;
                Program.ReportError(ex);
            }
        }

        private void CarSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.RefreshSetupList();
            }
            catch (Exception ex)
            {
                Program.ReportError(ex);
            }
        }

        private void SetupFileList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Events raised by SetupListChecked's own SetItemChecked calls stop here.
            if (this._isInItemCheck)
                return;
            try
            {
                this.SetupListChecked(e);
            }
            catch (Exception ex)
            {
                Program.ReportError(ex);
            }
        }

        private void MergeButton_Click(object sender, EventArgs e)
        {
            try
            {
                List<Setup> setupList = this.GetSelectedSetupFiles();
                if (setupList.Count == 0)
                {
                    Program.DisplayInformation("No setups selected for the merge, request cancelled", this.Text,
                                               MessageBoxIcon.Information);
                    return;
                }
                // A null result ends the click with nothing merged or written.
                Setup resultSetup = SetupConfigForm.ConfigureSetup(this, (CarTypeEnum) this.CarSelection.SelectedItem,
                                                                   this.PathTextBox.Text);
                if (resultSetup == null)
                    return;

                // The checked setups are merged into the configured result, which is then written
                // out.
                SetupMerger.MergeSetups(setupList, resultSetup);
                SetupFileManager.WriteSetup(resultSetup);
                Program.DisplayInformation("Merge Complete", this.Text, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                Program.ReportError(ex);
            }
        }

        private void PathButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.SelectNewLFSDirectory();
            }
            catch (Exception ex)
            {
                Program.ReportError(ex);
            }
        }

        #endregion
    }
}
