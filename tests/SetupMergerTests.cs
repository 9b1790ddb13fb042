/*
 * Merges setups that start from the same file bytes, with single fields changed in some of them,
 * into a fresh target. Numbers are averaged with half-to-even rounding, and diff settings come
 * only from setups whose diff at that location has the matching type. Left and right wheels are
 * averaged as one group. A wrong car type stops the merge, and values that every setup shares come
 * back unchanged.
 */
using System;
using System.Collections.Generic;
using Galrora.LFS.File.Setup;
using Galrora.LFS.File.Setup.Merge;
using Galrora.LFS.File.Setup.Storage;
using Xunit;

namespace Galrora.LfsSetupMerge.Tests
{
	public class SetupMergerTests : SetupFileFolder
	{
		private Setup Read(string name)
		{
			// Every setup starts from the same bytes, so the only differences between them are the
			// ones a test makes.
			return SetupFileManager.ReadSetup(this.WriteFile("XR GT_" + name + ".set", SetupBytes()));
		}

		[Fact]
		public void MergeSetups_AveragesRoundingHalfToEven()
		{
			Setup a = this.Read("A");
			Setup b = this.Read("B");
			b.Brakes.BrakeBalance.Value = 67;
			b.Brakes.EngineBrakeReduction.Value = 47;
			b.Brakes.BrakeStrength.Value = 1235.5f;
			// The target is a new setup, so anything the merge leaves alone keeps a new setup's
			// default.
			Setup merged = new Setup(CarTypeEnum.XRGT, this.Dir, "M");

			SetupMerger.MergeSetups(new List<Setup> { a, b }, merged);

			// 66.5 goes down to 66 and 45.5 up to 46.
			Assert.Equal(66, merged.Brakes.BrakeBalance.Value);
			Assert.Equal(46, merged.Brakes.EngineBrakeReduction.Value);
			// 1234.5 and 1235.5 average to exactly 1235. The anti-roll bar floats keep their
			// fraction, 11.5, so float values are not rounded to whole numbers.
			Assert.Equal(1235f, merged.Brakes.BrakeStrength.Value);
			Assert.Equal(11.5f, merged.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).AntiRollBarStiffness.Value);
		}

		[Fact]
		public void MergeSetups_TakesDiffSettingsOnlyFromMatchingTypes()
		{
			Setup a = this.Read("A");
			Setup b = this.Read("B");
			// A: front locked, centre viscous, rear clutch pack; B: front clutch pack, centre and rear open.
			b.Diffs.Diff(DiffLocationEnum.Front).Type = DiffTypeEnum.ClutchPack;
			b.Diffs.Diff(DiffLocationEnum.Front).PowerLocking.Value = 50;
			b.Diffs.Diff(DiffLocationEnum.Centre).Type = DiffTypeEnum.Open;
			b.Diffs.Diff(DiffLocationEnum.Centre).ViscousTorque.Value = 19;
			b.Diffs.Diff(DiffLocationEnum.Rear).Type = DiffTypeEnum.Open;
			b.Diffs.Diff(DiffLocationEnum.Rear).PowerLocking.Value = 99;
			Setup merged = new Setup(CarTypeEnum.XRGT, this.Dir, "M");

			SetupMerger.MergeSetups(new List<Setup> { a, b }, merged);

			// B has the only clutch-pack front diff, so its 50 is taken alone and A's locked front
			// diff adds nothing.
			Assert.Equal(50, merged.Diffs.Diff(DiffLocationEnum.Front).PowerLocking.Value);
			// B's centre and rear diffs are open, so its 19 and 99 are ignored and A's 7 and 71
			// stand.
			Assert.Equal(7, merged.Diffs.Diff(DiffLocationEnum.Centre).ViscousTorque.Value);
			Assert.Equal(71, merged.Diffs.Diff(DiffLocationEnum.Rear).PowerLocking.Value);
			// No setup has a viscous front diff, so the target keeps its own value.
			Assert.Equal(15, merged.Diffs.Diff(DiffLocationEnum.Front).ViscousTorque.Value);
		}

		[Fact]
		public void MergeSetups_AveragesLeftAndRightWheelsTogether()
		{
			Setup a = this.Read("A");
			Setup b = this.Read("B");
			GeometryArea front = b.Geometry.GeometryArea(GeometryAreaLocationEnum.Front);
			front.LeftWheel.Camber.BaseValue = 50;
			front.RightWheel.Camber.BaseValue = 54;
			front.RightWheel.TyrePressure.Value = 170;
			Setup merged = new Setup(CarTypeEnum.XRGT, this.Dir, "M");

			SetupMerger.MergeSetups(new List<Setup> { a, b }, merged);

			// Cambers 50, 51, 50, 54 give 51.25; pressures 161, 162, 161, 170 give 163.5.
			GeometryArea result = merged.Geometry.GeometryArea(GeometryAreaLocationEnum.Front);
			// Half to even sends 163.5 to 164, and 51.25 rounds down to 51. Both wheels receive
			// the same result.
			Assert.Equal(new object[] { 51UL, 51UL, (ushort)164, (ushort)164 },
				new object[] { result.LeftWheel.Camber.BaseValue, result.RightWheel.Camber.BaseValue,
				result.LeftWheel.TyrePressure.Value, result.RightWheel.TyrePressure.Value });
		}

		[Fact]
		public void MergeSetups_RefusesAnotherCarTypeBeforeWritingAnything()
		{
			Setup merged = new Setup(CarTypeEnum.XRGT, this.Dir, "M");
			merged.Brakes.BrakeBalance.Value = 50;

			Exception ex = Assert.Throws<Exception>(() => SetupMerger.MergeSetups(
				new List<Setup> { this.Read("A"), new Setup(CarTypeEnum.XFGTi, this.Dir, "X") }, merged));

			Assert.Equal("Merge cancelled, a setup of the wrong car type was in the setup list.", ex.Message);
			// The car type check runs before any value is written, so the target keeps its 50.
			Assert.Equal(50, merged.Brakes.BrakeBalance.Value);
		}

		[Fact]
		public void MergeSetups_GivesSharedValuesBack()
		{
			Setup a = this.Read("A");
			Setup b = this.Read("B");
			foreach (Setup s in new Setup[] { a, b })
			{
				s.GearRatios.GearRatio(GearRatioTypeEnum.Gear4).Ratio.BaseValue = 25000;
				s.GearRatios.GearRatio(GearRatioTypeEnum.Gear6).Ratio.BaseValue = 15000;
			}
			// Only brake balance differs between the two setups. Gears 4 and 6, toe, caster and
			// slip are equal in both, and equal values must average back to themselves.
			b.Brakes.BrakeBalance.Value = 80;
			Setup merged = new Setup(CarTypeEnum.XRGT, this.Dir, "M");

			SetupMerger.MergeSetups(new List<Setup> { a, b }, merged);

			Assert.Equal(25000UL, merged.GearRatios.GearRatio(GearRatioTypeEnum.Gear4).Ratio.BaseValue);
			Assert.Equal(15000UL, merged.GearRatios.GearRatio(GearRatioTypeEnum.Gear6).Ratio.BaseValue);
			GeometryArea front = merged.Geometry.GeometryArea(GeometryAreaLocationEnum.Front);
			// 6, 52 and 33 are the front toe, caster and slip written in SetupBytes.
			Assert.Equal(new ulong[] { 6, 52, 33 }, new ulong[] { front.ToeIn.BaseValue, front.Caster.BaseValue,
				merged.TractionControl.Slip.BaseValue });
		}
	}
}
