/*
 * Shows a modal dialog where the user names a new setup for a given car type and picks its diff
 * types, tyre types, maximum steering lock and traction control. ConfigureSetup creates the setup
 * object, passes it to the private constructor and shows the form. The constructor fills the combo
 * boxes with enum values. The Create button's handler writes the control values into that same
 * setup object and closes the dialog with OK. The caller gets the filled setup back only on OK and
 * gets null otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Galrora.LFS.File.Setup;

namespace Galrora.LfsSetupMerge
{
	public class SetupConfigForm : Form
	{

		#region Fields

		///--------------------------------------------------------------------------------
		/// <summary>
		///     Required designer variable. </summary>
		///--------------------------------------------------------------------------------
		private IContainer components = null;
		private GroupBox DiffGroup;
		private Label RearDiffLabel;
		private ComboBox RearDiffCombo;
		private Label CentreDiffLabel;
		private ComboBox CentreDiffCombo;
		private Label FrontDiffLabel;
		private ComboBox FrontDiffCombo;
		private GroupBox GeometrySettings;
		private Label MaxSteeringLockLabel;
		private NumericUpDown MaxSteeringLockNumeric;
		private Label RearTyreTypeLabel;
		private ComboBox RearTyreTypeCombo;
		private Label FrontTyreTypeLabel;
		private ComboBox FrontTyreTypeCombo;
		private GroupBox SetupNameGroup;
		private TextBox SetupNameTextBox;
		private GroupBox TractionControlGroup;
		private CheckBox TractionControlEnabled;
		private Button CreateButton;
		///--------------------------------------------------------------------------------
		/// <summary>
		///     The setup being configured. </summary>
		///--------------------------------------------------------------------------------
		private Galrora.LFS.File.Setup.Setup _setup;

		#endregion Fields

		#region Methods

		///--------------------------------------------------------------------------------
		/// <summary>
		///     Clean up any resources being used. </summary>
		///
		/// <param name="disposing">
		///     <c>true</c> if managed resources should be disposed; otherwise, <c>false</c>. </param>
		///--------------------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		///--------------------------------------------------------------------------------
		/// <summary>
		///     Required method for Designer support - do not modify the contents of this method with the
		///     code editor. </summary>
		///--------------------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.DiffGroup = new System.Windows.Forms.GroupBox();
			this.RearDiffLabel = new System.Windows.Forms.Label();
			this.RearDiffCombo = new System.Windows.Forms.ComboBox();
			this.CentreDiffLabel = new System.Windows.Forms.Label();
			this.CentreDiffCombo = new System.Windows.Forms.ComboBox();
			this.FrontDiffLabel = new System.Windows.Forms.Label();
			this.FrontDiffCombo = new System.Windows.Forms.ComboBox();
			this.GeometrySettings = new System.Windows.Forms.GroupBox();
			this.RearTyreTypeLabel = new System.Windows.Forms.Label();
			this.RearTyreTypeCombo = new System.Windows.Forms.ComboBox();
			this.FrontTyreTypeLabel = new System.Windows.Forms.Label();
			this.FrontTyreTypeCombo = new System.Windows.Forms.ComboBox();
			this.MaxSteeringLockNumeric = new System.Windows.Forms.NumericUpDown();
			this.MaxSteeringLockLabel = new System.Windows.Forms.Label();
			this.SetupNameGroup = new System.Windows.Forms.GroupBox();
			this.SetupNameTextBox = new System.Windows.Forms.TextBox();
			this.TractionControlGroup = new System.Windows.Forms.GroupBox();
			this.TractionControlEnabled = new System.Windows.Forms.CheckBox();
			this.CreateButton = new System.Windows.Forms.Button();
			this.DiffGroup.SuspendLayout();
			this.GeometrySettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MaxSteeringLockNumeric)).BeginInit();
			this.SetupNameGroup.SuspendLayout();
			this.TractionControlGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// DiffGroup
			// 
			this.DiffGroup.Controls.Add(this.RearDiffLabel);
			this.DiffGroup.Controls.Add(this.RearDiffCombo);
			this.DiffGroup.Controls.Add(this.CentreDiffLabel);
			this.DiffGroup.Controls.Add(this.CentreDiffCombo);
			this.DiffGroup.Controls.Add(this.FrontDiffLabel);
			this.DiffGroup.Controls.Add(this.FrontDiffCombo);
			this.DiffGroup.Location = new System.Drawing.Point(280, 75);
			this.DiffGroup.Name = "DiffGroup";
			this.DiffGroup.Size = new System.Drawing.Size(262, 110);
			this.DiffGroup.TabIndex = 3;
			this.DiffGroup.TabStop = false;
			this.DiffGroup.Text = "Diff Settings";
			// 
			// RearDiffLabel
			// 
			this.RearDiffLabel.AutoSize = true;
			this.RearDiffLabel.Location = new System.Drawing.Point(6, 76);
			this.RearDiffLabel.Name = "RearDiffLabel";
			this.RearDiffLabel.Size = new System.Drawing.Size(76, 13);
			this.RearDiffLabel.TabIndex = 4;
			this.RearDiffLabel.Text = "Rear Diff Type";
			// 
			// RearDiffCombo
			// 
			this.RearDiffCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.RearDiffCombo.FormattingEnabled = true;
			this.RearDiffCombo.Location = new System.Drawing.Point(119, 73);
			this.RearDiffCombo.Name = "RearDiffCombo";
			this.RearDiffCombo.Size = new System.Drawing.Size(130, 21);
			this.RearDiffCombo.TabIndex = 5;
			// 
			// CentreDiffLabel
			// 
			this.CentreDiffLabel.AutoSize = true;
			this.CentreDiffLabel.Location = new System.Drawing.Point(6, 49);
			this.CentreDiffLabel.Name = "CentreDiffLabel";
			this.CentreDiffLabel.Size = new System.Drawing.Size(84, 13);
			this.CentreDiffLabel.TabIndex = 2;
			this.CentreDiffLabel.Text = "Centre Diff Type";
			// 
			// CentreDiffCombo
			// 
			this.CentreDiffCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CentreDiffCombo.FormattingEnabled = true;
			this.CentreDiffCombo.Location = new System.Drawing.Point(119, 46);
			this.CentreDiffCombo.Name = "CentreDiffCombo";
			this.CentreDiffCombo.Size = new System.Drawing.Size(130, 21);
			this.CentreDiffCombo.TabIndex = 3;
			// 
			// FrontDiffLabel
			// 
			this.FrontDiffLabel.AutoSize = true;
			this.FrontDiffLabel.Location = new System.Drawing.Point(6, 22);
			this.FrontDiffLabel.Name = "FrontDiffLabel";
			this.FrontDiffLabel.Size = new System.Drawing.Size(77, 13);
			this.FrontDiffLabel.TabIndex = 0;
			this.FrontDiffLabel.Text = "Front Diff Type";
			// 
			// FrontDiffCombo
			// 
			this.FrontDiffCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FrontDiffCombo.FormattingEnabled = true;
			this.FrontDiffCombo.Location = new System.Drawing.Point(119, 19);
			this.FrontDiffCombo.Name = "FrontDiffCombo";
			this.FrontDiffCombo.Size = new System.Drawing.Size(130, 21);
			this.FrontDiffCombo.TabIndex = 1;
			// 
			// GeometrySettings
			// 
			this.GeometrySettings.Controls.Add(this.RearTyreTypeLabel);
			this.GeometrySettings.Controls.Add(this.RearTyreTypeCombo);
			this.GeometrySettings.Controls.Add(this.FrontTyreTypeLabel);
			this.GeometrySettings.Controls.Add(this.FrontTyreTypeCombo);
			this.GeometrySettings.Controls.Add(this.MaxSteeringLockNumeric);
			this.GeometrySettings.Controls.Add(this.MaxSteeringLockLabel);
			this.GeometrySettings.Location = new System.Drawing.Point(12, 75);
			this.GeometrySettings.Name = "GeometrySettings";
			this.GeometrySettings.Size = new System.Drawing.Size(262, 110);
			this.GeometrySettings.TabIndex = 2;
			this.GeometrySettings.TabStop = false;
			this.GeometrySettings.Text = "Geometry Settings";
			// 
			// RearTyreTypeLabel
			// 
			this.RearTyreTypeLabel.AutoSize = true;
			this.RearTyreTypeLabel.Location = new System.Drawing.Point(6, 75);
			this.RearTyreTypeLabel.Name = "RearTyreTypeLabel";
			this.RearTyreTypeLabel.Size = new System.Drawing.Size(81, 13);
			this.RearTyreTypeLabel.TabIndex = 4;
			this.RearTyreTypeLabel.Text = "Rear Tyre Type";
			// 
			// RearTyreTypeCombo
			// 
			this.RearTyreTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.RearTyreTypeCombo.FormattingEnabled = true;
			this.RearTyreTypeCombo.Location = new System.Drawing.Point(119, 72);
			this.RearTyreTypeCombo.Name = "RearTyreTypeCombo";
			this.RearTyreTypeCombo.Size = new System.Drawing.Size(130, 21);
			this.RearTyreTypeCombo.TabIndex = 5;
			// 
			// FrontTyreTypeLabel
			// 
			this.FrontTyreTypeLabel.AutoSize = true;
			this.FrontTyreTypeLabel.Location = new System.Drawing.Point(6, 48);
			this.FrontTyreTypeLabel.Name = "FrontTyreTypeLabel";
			this.FrontTyreTypeLabel.Size = new System.Drawing.Size(82, 13);
			this.FrontTyreTypeLabel.TabIndex = 2;
			this.FrontTyreTypeLabel.Text = "Front Tyre Type";
			// 
			// FrontTyreTypeCombo
			// 
			this.FrontTyreTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FrontTyreTypeCombo.FormattingEnabled = true;
			this.FrontTyreTypeCombo.Location = new System.Drawing.Point(119, 45);
			this.FrontTyreTypeCombo.Name = "FrontTyreTypeCombo";
			this.FrontTyreTypeCombo.Size = new System.Drawing.Size(130, 21);
			this.FrontTyreTypeCombo.TabIndex = 3;
			// 
			// MaxSteeringLockNumeric
			// 
			this.MaxSteeringLockNumeric.Location = new System.Drawing.Point(119, 19);
			this.MaxSteeringLockNumeric.Maximum = new decimal(new int[] {
            36,
            0,
            0,
            0});
			this.MaxSteeringLockNumeric.Minimum = new decimal(new int[] {
            9,
            0,
            0,
            0});
			this.MaxSteeringLockNumeric.Name = "MaxSteeringLockNumeric";
			this.MaxSteeringLockNumeric.Size = new System.Drawing.Size(130, 20);
			this.MaxSteeringLockNumeric.TabIndex = 1;
			this.MaxSteeringLockNumeric.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
			// 
			// MaxSteeringLockLabel
			// 
			this.MaxSteeringLockLabel.AutoSize = true;
			this.MaxSteeringLockLabel.Location = new System.Drawing.Point(6, 21);
			this.MaxSteeringLockLabel.Name = "MaxSteeringLockLabel";
			this.MaxSteeringLockLabel.Size = new System.Drawing.Size(96, 13);
			this.MaxSteeringLockLabel.TabIndex = 0;
			this.MaxSteeringLockLabel.Text = "Max Steering Lock";
			// 
			// SetupNameGroup
			// 
			this.SetupNameGroup.Controls.Add(this.SetupNameTextBox);
			this.SetupNameGroup.Location = new System.Drawing.Point(12, 12);
			this.SetupNameGroup.Name = "SetupNameGroup";
			this.SetupNameGroup.Size = new System.Drawing.Size(262, 57);
			this.SetupNameGroup.TabIndex = 0;
			this.SetupNameGroup.TabStop = false;
			this.SetupNameGroup.Text = "Setup Name";
			// 
			// SetupNameTextBox
			// 
			this.SetupNameTextBox.Location = new System.Drawing.Point(9, 19);
			this.SetupNameTextBox.Name = "SetupNameTextBox";
			this.SetupNameTextBox.Size = new System.Drawing.Size(240, 20);
			this.SetupNameTextBox.TabIndex = 0;
			// 
			// TractionControlGroup
			// 
			this.TractionControlGroup.Controls.Add(this.TractionControlEnabled);
			this.TractionControlGroup.Location = new System.Drawing.Point(280, 12);
			this.TractionControlGroup.Name = "TractionControlGroup";
			this.TractionControlGroup.Size = new System.Drawing.Size(262, 57);
			this.TractionControlGroup.TabIndex = 1;
			this.TractionControlGroup.TabStop = false;
			this.TractionControlGroup.Text = "Traction Control Settings";
			// 
			// TractionControlEnabled
			// 
			this.TractionControlEnabled.AutoSize = true;
			this.TractionControlEnabled.Location = new System.Drawing.Point(9, 22);
			this.TractionControlEnabled.Name = "TractionControlEnabled";
			this.TractionControlEnabled.Size = new System.Drawing.Size(143, 17);
			this.TractionControlEnabled.TabIndex = 0;
			this.TractionControlEnabled.Text = "Traction Control Enabled";
			this.TractionControlEnabled.UseVisualStyleBackColor = true;
			// 
			// CreateButton
			// 
			this.CreateButton.Location = new System.Drawing.Point(420, 191);
			this.CreateButton.Name = "CreateButton";
			this.CreateButton.Size = new System.Drawing.Size(122, 28);
			this.CreateButton.TabIndex = 4;
			this.CreateButton.Text = "Create";
			this.CreateButton.UseVisualStyleBackColor = true;
			this.CreateButton.Click += new System.EventHandler(this.CreateButton_Click);
			// 
			// SetupConfigForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(553, 230);
			this.Controls.Add(this.CreateButton);
			this.Controls.Add(this.TractionControlGroup);
			this.Controls.Add(this.SetupNameGroup);
			this.Controls.Add(this.GeometrySettings);
			this.Controls.Add(this.DiffGroup);
			this.Name = "SetupConfigForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SET AT RUNTIME";
			this.DiffGroup.ResumeLayout(false);
			this.DiffGroup.PerformLayout();
			this.GeometrySettings.ResumeLayout(false);
			this.GeometrySettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MaxSteeringLockNumeric)).EndInit();
			this.SetupNameGroup.ResumeLayout(false);
			this.SetupNameGroup.PerformLayout();
			this.TractionControlGroup.ResumeLayout(false);
			this.TractionControlGroup.PerformLayout();
			this.ResumeLayout(false);

		}


		///--------------------------------------------------------------------------------
		/// <summary>
		///     Constructor. </summary>
		///
		/// <param name="setup">
		///     The setup. </param>
		///--------------------------------------------------------------------------------
		private SetupConfigForm(Galrora.LFS.File.Setup.Setup setup)
		{
			// The controls are created here, so this call has to come before the combo boxes are
			// given their data sources.
			this.InitializeComponent();

			this._setup = setup;

			// This title is also passed as the caption for the messages shown by the Create
			// handler.
			this.Text = this._setup.Type.ToString() + " Setup Merge";

			//populate combo boxes
			this.FrontDiffCombo.DataSource = Enum.GetValues(typeof(DiffTypeEnum));
			// Each combo box is bound to the values of an enum, so its SelectedItem is a boxed
			// enum value that the Create handler turns back into the enum with a cast.
			this.CentreDiffCombo.DataSource = Enum.GetValues(typeof(CentralDiffTypeEnum));
			this.RearDiffCombo.DataSource = Enum.GetValues(typeof(DiffTypeEnum));
			this.FrontTyreTypeCombo.DataSource = Enum.GetValues(typeof(TyreTypeEnum));
			this.RearTyreTypeCombo.DataSource = Enum.GetValues(typeof(TyreTypeEnum));
		}

		///--------------------------------------------------------------------------------
		/// <summary>
		///     Configure a setup. </summary>
		///
		/// <param name="parent">
		///     The parent form. </param>
		/// <param name="carType">
		///     Type of the car. </param>
		/// <param name="path">
		///     The path of the setup file. </param>
		///
		/// <returns>
		///     A Galrora.LFS.File.Setup.Setup. </returns>
		///--------------------------------------------------------------------------------
		public static Galrora.LFS.File.Setup.Setup ConfigureSetup(Form parent,
			Galrora.LFS.File.Setup.CarTypeEnum carType, string path)
		{
			//create new setup file object
			Galrora.LFS.File.Setup.Setup setup = new Galrora.LFS.File.Setup.Setup(carType, path, "");

			// The form and this method share the same setup object, so whatever the Create handler
			// writes is visible through the local variable after the dialog closes.
			SetupConfigForm form = new SetupConfigForm(setup);

			// Blocks until the form closes, either through the Create handler setting DialogResult
			// or through the user dismissing the window.
			DialogResult result = form.ShowDialog(parent);
			// A form shown modally is not disposed when it closes, so it is released here.
			form.Dispose();

			if (result == System.Windows.Forms.DialogResult.OK)
			{
				return setup;
			}
			else
			{
				// Any result other than OK, such as closing the window, discards the setup, so
				// callers have to handle null.
				return null;
			}
		}

		#endregion Methods

		private void CreateButton_Click(object sender, EventArgs e)
		{
			// An empty name stops the handler before anything is written, and the dialog stays
			// open.
			if (SetupNameTextBox.Text.Length == 0)
			{
				Program.DisplayInformation("You have not named the setup file.", this.Text, MessageBoxIcon.Asterisk);
				return;
			}
			try
			{

				//fill setup model

				_setup.Name = SetupNameTextBox.Text;
				//diffs
				this._setup.Diffs.Diff(DiffLocationEnum.Front).Type = (DiffTypeEnum)this.FrontDiffCombo.SelectedItem;
				this._setup.Diffs.Diff(DiffLocationEnum.Centre).Type = (DiffTypeEnum)this.CentreDiffCombo.SelectedItem;
				this._setup.Diffs.Diff(DiffLocationEnum.Rear).Type = (DiffTypeEnum)this.RearDiffCombo.SelectedItem;

				//geometry
				this._setup.Geometry.IsSymmetrical = true;
				// The numeric control is limited to the range 9 to 36 and starts at 30, so the
				// cast to byte cannot overflow.
				this._setup.Geometry.MaxSteeringLock.Value = (byte)(this.MaxSteeringLockNumeric.Value);
				this._setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).TyreType = (TyreTypeEnum)this.FrontTyreTypeCombo.SelectedItem;
				this._setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).TyreType = (TyreTypeEnum)this.RearTyreTypeCombo.SelectedItem;
				
				//TC
				this._setup.TractionControl.Enabled = this.TractionControlEnabled.Checked;


				// Setting DialogResult on a form shown modally closes it, and ShowDialog in
				// ConfigureSetup then returns OK.
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				// If an assignment throws, DialogResult is never set, so the dialog stays open.
				// Any fields set before the failure keep their new values.
				Program.ReportError(ex, this.Text);
			}
		}
	}
}
