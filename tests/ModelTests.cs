/*
 * Checks the setup model's value types without any files. It covers inclusive bounds that refuse
 * bad writes and keep the old value, and the linear mapping between stored steps and shown values.
 * It also checks which diff settings exist at each location, and how symmetrical geometry ties the
 * right wheels to the left.
 */
using System;
using Galrora.LFS.File.Setup;
using Xunit;

namespace Galrora.LfsSetupMerge.Tests
{
	public class ModelTests
	{
		[Fact]
		public void RangedValue_BoundsAreInclusiveAndRefuseOutside()
		{
			RangedValue<byte> balance = new Brakes().BrakeBalance;
			balance.Value = 5;
			balance.Value = 95;

			Assert.Equal("The value 96 too large. Maximum is 95", Assert.Throws<Exception>(() => balance.Value = 96).Message);
			Assert.Equal("The value 4 too small. Minimum is 5", Assert.Throws<Exception>(() => balance.Value = 4).Message);
			Assert.Equal(95, balance.Value);
		}

		[Fact]
		public void ScaledValue_MapsBaseStepsLinearlyWithinInclusiveBounds()
		{
			ScaledValue camber = new Wheel(WheelLocationEnum.Left).Camber;

			camber.BaseValue = 45;
			// Base 45 reads 0.0 and base 90 reads 4.5, so one step is 0.1 and base 0 is -4.5.
			Assert.Equal(0.0, camber.Value, 9);
			camber.BaseValue = 90;
			Assert.Equal(4.5, camber.Value, 9);
			camber.Value = -4.5;
			Assert.Equal(0UL, camber.BaseValue);
			camber.Value = 1.3;
			// 1.3 + 4.5 = 5.8, which is 58 steps of 0.1.
			Assert.Equal(58UL, camber.BaseValue);

			Assert.Throws<Exception>(() => camber.BaseValue = 91);
			Assert.Throws<Exception>(() => camber.Value = 4.6);
			Assert.Throws<Exception>(() => camber.Value = -4.6);
			Assert.Equal(58UL, camber.BaseValue);
		}

		[Fact]
		public void Diff_SettingsDependOnLocation()
		{
			Diffs diffs = new Diffs();
			Diff centre = diffs.Diff(DiffLocationEnum.Centre);
			Diff front = diffs.Diff(DiffLocationEnum.Front);

			Assert.Equal(50, centre.TorqueSplit.Value);
			// A setting the location lacks throws on reading, not only on writing.
			Assert.Throws<Exception>(() => centre.PowerLocking);
			Assert.Throws<Exception>(() => centre.CoastLocking);
			Assert.Throws<Exception>(() => centre.Preload);
			Assert.Throws<Exception>(() => front.TorqueSplit);
			Assert.Throws<Exception>(() => diffs.Diff(DiffLocationEnum.Rear).TorqueSplit);
			Assert.Equal(new object[] { (byte)60, (byte)40, (ushort)110 },
				new object[] { front.PowerLocking.Value, front.CoastLocking.Value, front.Preload.Value });
		}

		[Fact]
		public void Geometry_SymmetricalRightWheelFollowsLeft()
		{
			Geometry geometry = new Geometry();
			GeometryArea rear = geometry.GeometryArea(GeometryAreaLocationEnum.Rear);
			rear.LeftWheel.Camber.BaseValue = 30;
			rear.LeftWheel.TyrePressure.Value = 150;
			rear.RightWheel.Camber.BaseValue = 60;

			geometry.IsSymmetrical = true;

			Assert.True(geometry.GeometryArea(GeometryAreaLocationEnum.Front).IsSymmetrical);
			// Turning symmetry on copies the left wheel's values to the right wheel, replacing the
			// 60 set earlier.
			Assert.Equal(30UL, rear.RightWheel.Camber.BaseValue);
			Assert.Equal(150, rear.RightWheel.TyrePressure.Value);
			rear.RightWheel.Camber.BaseValue = 40;
			// From then on the two wheels share their values, so a write to the right wheel
			// changes the left one.
			Assert.Equal(40UL, rear.LeftWheel.Camber.BaseValue);
			// The rear area has no caster at all.
			Assert.Throws<Exception>(() => rear.Caster);
		}
	}
}
