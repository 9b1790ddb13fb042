/*
 * Builds the main window without showing it and reaches its private controls and its private
 * GetSelectedSetupFiles method through reflection. The constructor fills the temporary folder with
 * six files. ChooseFolder must run before the list holds anything. The tests then tick items and
 * read back either the ticked names or the parsed setups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Galrora.LFS.File.Setup;
using Xunit;

namespace Galrora.LfsSetupMerge.Tests
{
	/// <summary>
	/// Drives the real main window under Xvfb through its designer fields, on the paths that open no
	/// modal window.
	/// </summary>
	public class MainFormTests : SetupFileFolder
	{
		private readonly MainForm _form = new MainForm();

		public MainFormTests()
		{
			byte[] setup = SetupBytes();
			// All six files hold the same valid setup body, so only the file name decides what is
			// listed. The .txt file, the unknown "XR GTS_" prefix and the name with no prefix stay
			// out of the list, as the first test shows.
			foreach (string name in new string[] { "XR GT_A.set", "XR GT_B.set", "XF GTI_C.set", "XR GT_D.txt", "XR GTS_E.set", "F.set" })
				this.WriteFile(name, setup);
		}

		private T Field<T>(string name)
		{
			// GetField returns null for an unknown name, so a renamed designer field fails here as
			// a NullReferenceException rather than as an assertion.
			return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this._form);
		}

		private CheckedListBox List
		{
			get { return this.Field<CheckedListBox>("SetupFileList"); }
		}

		/// <summary>
		/// Binds the car list as the first activation does, then chooses the folder.
		/// </summary>
		private void ChooseFolder()
		{
			this.Field<ComboBox>("CarSelection").DataSource = Enum.GetValues(typeof(CarTypeEnum));
			this.Field<ComboBox>("CarSelection").SelectedItem = CarTypeEnum.XRGT;
			this.Field<TextBox>("PathTextBox").Text = this.Dir;
			this._form.RefreshSetupList();
		}

		private List<string> Items(bool checkedOnly)
		{
			// The ordinal comparer puts "[All Items]" after the letter names, since '[' (91)
			// follows 'Z' (90). That is why it is last wherever it is expected.
			return Enumerable.Range(0, this.List.Items.Count).Where(i => !checkedOnly || this.List.GetItemChecked(i))
				.Select(i => this.List.Items[i].ToString()).OrderBy(s => s, StringComparer.Ordinal).ToList();
		}

		private int IndexOf(string item)
		{
			return this.List.Items.IndexOf(item);
		}

		private List<Setup> GetSelectedSetupFiles()
		{
			try
			{
				// Invoke wraps whatever the method throws in a TargetInvocationException.
				// Rethrowing the inner exception lets Assert.Throws<Exception> match the exact
				// type and message.
				return (List<Setup>)typeof(MainForm).GetMethod("GetSelectedSetupFiles", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(this._form, null);
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
		}

		public override void Dispose()
		{
			this._form.Dispose();
			base.Dispose();
		}

		[Fact]
		public void RefreshSetupList_ListsTheChosenCarsSetups()
		{
			this.ChooseFolder();
			Assert.Equal(19, this.Field<ComboBox>("CarSelection").Items.Count);
			Assert.Equal(new string[] { "A", "B", "[All Items]" }, this.Items(false));

			// No explicit refresh follows: changing the selected car alone rebuilds the list.
			this.Field<ComboBox>("CarSelection").SelectedItem = CarTypeEnum.XFGTi;

			Assert.Equal(new string[] { "C", "[All Items]" }, this.Items(false));
		}

		[Fact]
		public void TickingSetups_KeepsAllItemsInStep()
		{
			this.WriteFile("XR GT_G.set", SetupBytes());
			this.ChooseFolder();

			this.List.SetItemChecked(this.IndexOf("[All Items]"), true);
			Assert.Equal(new string[] { "A", "B", "G", "[All Items]" }, this.Items(true));

			// Unticking one setup also unticks "[All Items]", while A and G stay ticked.
			this.List.SetItemChecked(this.IndexOf("B"), false);
			Assert.Equal(new string[] { "A", "G" }, this.Items(true));

			this.List.SetItemChecked(this.IndexOf("G"), false);
			this.List.SetItemChecked(this.IndexOf("B"), true);
			Assert.Equal(new string[] { "A", "B" }, this.Items(true));

			// Ticking the last unticked setup ticks "[All Items]" again.
			this.List.SetItemChecked(this.IndexOf("G"), true);
			Assert.Equal(new string[] { "A", "B", "G", "[All Items]" }, this.Items(true));

			this.List.SetItemChecked(this.IndexOf("[All Items]"), false);
			Assert.Empty(this.Items(true));
		}

		[Fact]
		public void GetSelectedSetupFiles_ReadsTheTickedSetups()
		{
			this.ChooseFolder();
			// With nothing ticked, the result is an empty list rather than an error.
			Assert.Empty(this.GetSelectedSetupFiles());

			this.List.SetItemChecked(this.IndexOf("B"), true);
			List<Setup> setups = this.GetSelectedSetupFiles();

			Assert.Equal("B", setups.Single().Name);
			Assert.Equal(66, setups.Single().Brakes.BrakeBalance.Value);

			// A is overwritten with zero bytes only after the list was built, so the file is read
			// when the selection is requested.
			this.WriteFile("XR GT_A.set", new byte[132]);
			this.List.SetItemChecked(this.IndexOf("A"), true);
			Assert.Equal("The file did not have the expected header of an LFS setup file.",
				Assert.Throws<Exception>(() => this.GetSelectedSetupFiles()).Message);
		}
	}
}
