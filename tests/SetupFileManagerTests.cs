/*
 * Holds a shared fixture for the test classes that use the disk, plus the tests of
 * SetupFileManager. SetupFileFolder gives each test instance a fresh folder under the temporary
 * path, and the bytes of one complete setup. The tests write those bytes under a chosen file name,
 * read them back field by field and write them out again. They also corrupt single bytes and check
 * how file names map to car types and setup names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Galrora.LFS.File.Setup;
using Galrora.LFS.File.Setup.Storage;
using Xunit;

namespace Galrora.LfsSetupMerge.Tests
{
	/// <summary>
	/// A temporary folder for setup files, and the bytes of one setup file.
	/// </summary>
	public abstract class SetupFileFolder : IDisposable
	{
		/// <summary>
		/// A new GUID per instance keeps the tests apart, since xUnit builds a new class instance
		/// for each test and disposes it afterwards.
		/// </summary>
		internal readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

		public virtual void Dispose()
		{
			// Deleting recursively removes every file the test wrote.
			Directory.Delete(this.Dir, true);
		}

		/// <summary>
		/// The 132 bytes of a setup file, laid out by hand from the comments in setupFileManager.cs,
		/// with a different value in every field.
		/// </summary>
		internal static byte[] SetupBytes()
		{
			// The parts add up to 132 bytes: 6 + 10 + 4 + 12 + 16 + 4 + 20 + 16 + 4 + 20 + 16 + 4.
			// BinaryWriter writes floats and ushorts little-endian.
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(Encoding.ASCII.GetBytes("SRSETT"));
			// zero, version, revision, 3 zeros, flags (traction control only), 2 zeros, tyre brand
			w.Write(new byte[] { 0, 250, 2, 0, 0, 0, 2, 0, 0, 3 });
			w.Write(1234.5f);
			// wings, 2 zeros, steering lock, parallel steer, balance, engine brake, centre diff
			w.Write(new byte[] { 21, 11, 0, 0, 27, 55, 66, 44, 2, 7, 0, 61 });
			// When read back, the first two ratios written land on the last two gears; the read
			// test expects 7007 and 8008 at the end.
			foreach (ushort gear in new ushort[] { 7007, 8008, 1001, 2002, 3003, 4004, 5005, 6006 })
				w.Write(gear);
			// passengers 1, 2, 1, 2; roof down; slip; engage speed
			w.Write(new byte[] { 1 + (2 << 2) + (1 << 4) + (2 << 6), 1, 33, 12 });
			// These are the five rear suspension floats, in the order the read test compares them:
			// travel, stiffness, compression, rebound and anti-roll bar.
			foreach (float f in new float[] { 0.15f, 70.5f, 2.5f, 3.5f, 11.5f })
				w.Write(f);
			// rear: 4 zeros, toe, zero, tyre, zero, cambers, 2 zeros, diff
			w.Write(new byte[] { 0, 0, 0, 0, 12, 0, 5, 0, 40, 41, 0, 0, 3, 9, 71, 31 });
			// Left then right tyre pressure, since the read test expects 171 on the left wheel and
			// 172 on the right.
			w.Write((ushort)171);
			w.Write((ushort)172);
			foreach (float f in new float[] { 0.16f, 80.5f, 4.5f, 5.5f, 12.5f })
				w.Write(f);
			// front: 4 zeros, toe, caster, tyre, zero, cambers, 2 zeros, diff
			w.Write(new byte[] { 0, 0, 0, 0, 6, 52, 4, 0, 50, 51, 0, 0, 1, 8, 72, 32 });
			w.Write((ushort)161);
			w.Write((ushort)162);
			return ms.ToArray();
		}

		internal string WriteFile(string name, byte[] bytes)
		{
			string path = Path.Combine(this.Dir, name);
			File.WriteAllBytes(path, bytes);
			return path;
		}
	}

	public class SetupFileManagerTests : SetupFileFolder
	{
		[Fact]
		public void ReadSetup_ReadsEveryFieldFromItsPlace()
		{
			Assert.Equal(132, SetupBytes().Length);
			// The setup name is whatever follows the car prefix, and Path is the folder, not the
			// file.
			Setup s = SetupFileManager.ReadSetup(this.WriteFile("XR GT_Race.set", SetupBytes()));

			Assert.Equal(CarTypeEnum.XRGT, s.Type);
			Assert.Equal("Race", s.Name);
			Assert.Equal(this.Dir, s.Path);
			Assert.False(s.Geometry.IsSymmetrical);
			Assert.True(s.TractionControl.Enabled);
			Assert.Equal(TyreBrandEnum.Michelin, s.TyreBrand);
			Assert.Equal(1234.5f, s.Brakes.BrakeStrength.Value);
			Assert.Equal(21, s.Downforce.RearWingAngle.Value);
			Assert.Equal(11, s.Downforce.FrontWingAngle.Value);
			Assert.Equal(27, s.Geometry.MaxSteeringLock.Value);
			Assert.Equal(55, s.Geometry.ParallelSteer.Value);
			Assert.Equal(66, s.Brakes.BrakeBalance.Value);
			Assert.Equal(44, s.Brakes.EngineBrakeReduction.Value);

			Diff centre = s.Diffs.Diff(DiffLocationEnum.Centre);
			Assert.Equal(new object[] { DiffTypeEnum.Viscous, (byte)7, (byte)61 },
				new object[] { centre.Type, centre.ViscousTorque.Value, centre.TorqueSplit.Value });

			// Indexing by the enum's numeric value relies on eight gear values numbered 0 to 7; a
			// ninth value would overrun the array.
			ulong[] gears = new ulong[8];
			foreach (GearRatioTypeEnum gear in Enum.GetValues(typeof(GearRatioTypeEnum)))
				gears[(int)gear] = s.GearRatios.GearRatio(gear).Ratio.BaseValue;
			Assert.Equal(new ulong[] { 1001, 2002, 3003, 4004, 5005, 6006, 7007, 8008 }, gears);

			// The passenger byte, 1 + (2 << 2) + (1 << 4) + (2 << 6) = 153, gives two bits to each
			// seat with the front seat lowest. A value of 1 reads as Male and 2 as Female.
			Assert.Equal(PassengerTypeEnum.Male, s.Passengers.Passenger(PassengerLocationEnum.Front));
			Assert.Equal(PassengerTypeEnum.Female, s.Passengers.Passenger(PassengerLocationEnum.RearLeft));
			Assert.Equal(PassengerTypeEnum.Male, s.Passengers.Passenger(PassengerLocationEnum.RearCentre));
			Assert.Equal(PassengerTypeEnum.Female, s.Passengers.Passenger(PassengerLocationEnum.RearRight));
			Assert.Equal(RoofPositionEnum.Down, s.RoofPosition);
			Assert.Equal(33UL, s.TractionControl.Slip.BaseValue);
			Assert.Equal(12, s.TractionControl.EngageSpeed.Value);

			Suspension rear = s.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear);
			Assert.Equal(new float[] { 0.15f, 70.5f, 2.5f, 3.5f, 11.5f }, new float[] { rear.SpringTravel.Value,
				rear.SpringStiffness.Value, rear.CompressionDamping.Value, rear.ReboundDamping.Value, rear.AntiRollBarStiffness.Value });
			Suspension front = s.SuspensionLocations.Suspension(SuspensionLocationEnum.Front);
			Assert.Equal(new float[] { 0.16f, 80.5f, 4.5f, 5.5f, 12.5f }, new float[] { front.SpringTravel.Value,
				front.SpringStiffness.Value, front.CompressionDamping.Value, front.ReboundDamping.Value, front.AntiRollBarStiffness.Value });

			GeometryArea r = s.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear);
			// The rear block has no caster, so caster appears only in the front list.
			Assert.Equal(new object[] { 12UL, TyreTypeEnum.Road, 40UL, 41UL, (ushort)171, (ushort)172 },
				new object[] { r.ToeIn.BaseValue, r.TyreType, r.LeftWheel.Camber.BaseValue, r.RightWheel.Camber.BaseValue,
				r.LeftWheel.TyrePressure.Value, r.RightWheel.TyrePressure.Value });
			GeometryArea f = s.Geometry.GeometryArea(GeometryAreaLocationEnum.Front);
			Assert.Equal(new object[] { 6UL, 52UL, TyreTypeEnum.Super, 50UL, 51UL, (ushort)161, (ushort)162 },
				new object[] { f.ToeIn.BaseValue, f.Caster.BaseValue, f.TyreType, f.LeftWheel.Camber.BaseValue,
				f.RightWheel.Camber.BaseValue, f.LeftWheel.TyrePressure.Value, f.RightWheel.TyrePressure.Value });

			Diff rd = s.Diffs.Diff(DiffLocationEnum.Rear);
			Assert.Equal(new object[] { DiffTypeEnum.ClutchPack, (byte)9, (byte)71, (byte)31 },
				new object[] { rd.Type, rd.ViscousTorque.Value, rd.PowerLocking.Value, rd.CoastLocking.Value });
			Diff fd = s.Diffs.Diff(DiffLocationEnum.Front);
			Assert.Equal(new object[] { DiffTypeEnum.Locked, (byte)8, (byte)72, (byte)32 },
				new object[] { fd.Type, fd.ViscousTorque.Value, fd.PowerLocking.Value, fd.CoastLocking.Value });
		}

		[Fact]
		public void WriteSetup_WritesTheSameLayoutUnderTheSetupName()
		{
			Setup s = SetupFileManager.ReadSetup(this.WriteFile("XR GT_Race.set", SetupBytes()));
			// Only the name changes, so the file goes to the same folder under the car prefix plus
			// the new name.
			s.Name = "Copy";

			SetupFileManager.WriteSetup(s);

			string written = Path.Combine(this.Dir, "XR GT_Copy.set");
			// Byte-for-byte equality shows that the writer rebuilds the header, version, revision
			// and every zero padding byte, not just the settings.
			Assert.Equal(SetupBytes(), File.ReadAllBytes(written));
			Assert.Equal("Copy", SetupFileManager.ReadSetup(written).Name);
		}

		[Fact]
		public void ReadSetup_RefusesEachBadPartWithItsOwnMessage()
		{
			Dictionary<int, string> bad = new Dictionary<int, string>
			{
				{ 0, "The file did not have the expected header of an LFS setup file." },
				{ 7, "The file did not have a version number that is supported by this reader." },
				{ 8, "The file did not have a revision number that is supported by this reader." },
			};
			// Every padding byte, including the rear block's caster place.
			foreach (int i in new int[] { 6, 9, 10, 11, 13, 14, 22, 23, 30, 72, 73, 74, 75, 77, 79, 82, 83, 112, 113, 114, 115, 119, 122, 123 })
				bad.Add(i, "Non zero byte found in unused byte. Possibe filee format change?");

			foreach (KeyValuePair<int, string> entry in bad)
			{
				byte[] bytes = SetupBytes();
				// XOR with 1 changes any byte value. Each offset is therefore tested with one byte
				// that differs from the valid file while all the others stay valid, and the
				// message shows which check caught it.
				bytes[entry.Key] ^= 1;
				string path = this.WriteFile("XR GT_Bad" + entry.Key + ".set", bytes);
				Exception ex = Assert.Throws<Exception>(() => SetupFileManager.ReadSetup(path));
				Assert.Equal(entry.Value, ex.Message);
			}
		}

		[Fact]
		public void FileNames_MapPrefixesAndCarTypesBothWays()
		{
			foreach (CarTypeEnum carType in Enum.GetValues(typeof(CarTypeEnum)))
				Assert.Equal(carType, SetupFileManager.GetCarTypeFromFilenamePrefix(SetupFileManager.GetFilenamePrefixFromCarType(carType)));
			// A prefix includes its trailing underscore, so a file name is the prefix, then the
			// setup name, then ".set".
			Assert.Equal("XR GT_", SetupFileManager.GetFilenamePrefixFromCarType(CarTypeEnum.XRGT));

			CarTypeEnum type;
			string name;
			// The prefix ends at the first "_".
			SetupFileManager.GetSetupInfo("XR GT TURBO_My_Race.set", out type, out name);
			Assert.Equal(CarTypeEnum.XRGTT, type);
			Assert.Equal("My_Race", name);
			// The extension check ignores case, since ".SET" is accepted. A prefix also need not
			// spell the car type's name: "FZ50 GTR_" maps to FZR.
			SetupFileManager.GetSetupInfo("FZ50 GTR_Race.SET", out type, out name);
			Assert.Equal(CarTypeEnum.FZR, type);
		}

		[Fact]
		public void GetSetupInfo_RefusesBadNames()
		{
			CarTypeEnum type;
			string name;
			Assert.Equal("The supplied filename does not have the correct file extension.",
				Assert.Throws<Exception>(() => SetupFileManager.GetSetupInfo("XR GT_Race.txt", out type, out name)).Message);
			Assert.Equal("The filename does not appear to contain a car type prefix.",
				Assert.Throws<Exception>(() => SetupFileManager.GetSetupInfo("Race.set", out type, out name)).Message);
			// An unknown prefix comes out as a KeyNotFoundException rather than as a plain
			// Exception with its own message.
			Assert.Throws<KeyNotFoundException>(() => SetupFileManager.GetSetupInfo("XR GTS_Race.set", out type, out name));
		}
	}
}
