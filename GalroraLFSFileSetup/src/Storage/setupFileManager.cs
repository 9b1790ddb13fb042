/*
 * Converts between binary setup files and Setup objects, using a car-type prefix in the filename.
 * ReadSetup first gets the car type and setup name from the filename through GetSetupInfo. It then
 * checks the header, version and revision, and reads a fixed sequence of fields with the
 * ReadByte-based helpers, requiring every padding byte to be zero. WriteSetup builds the filename
 * from the same prefix table and writes the same sequence, so the two field lists must match byte
 * for byte. The only shared state is the pair of prefix dictionaries, which the static constructor
 * fills once and which are only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Galrora.LFS.File.Setup.Storage
{
	public static class SetupFileManager
	{
		/// <summary>
		/// Each prefix ends with the underscore that GetSetupInfo splits on, and none has an
		/// earlier underscore. This matters because the text up to and including a filename's first
		/// underscore is the lookup key.
		/// </summary>
		private static class FilenamePrefixes
		{
			public const string XFGTi = "XF GTI_";
			public const string XRGT = "XR GT_";
			public const string XRGTT = "XR GT TURBO_";
			public const string RB4 = "RB4 GT_";
			public const string FXO = "FXO TURBO_";
			public const string LX4 = "LX4_";
			public const string LX6 = "LX6_";
			public const string MRT = "MRT5_";
			public const string UF1 = "UF 1000_";
			public const string RAC = "RA_";
			public const string FZ5 = "FZ50_";
			public const string UFR = "UF GTR_";
			public const string XFR = "XF GTR_";
			public const string FOX = "FORMULA XR_";
			public const string FO8 = "FORMULA V8_";
			public const string BF1 = "BMW SAUBER_";
			public const string FXR = "FXO GTR_";
			public const string XRR = "XR GTR_";
			public const string FZR = "FZ50 GTR_";
		}

		/// <summary>
		/// Compared with the file's first six bytes, each read as one character; WriteString writes
		/// it back byte for byte.
		/// </summary>
		private const string		FileHeader = "SRSETT";
		/// <summary>
		/// ReadSetup refuses a file whose version byte or revision byte differs from these values,
		/// and WriteSetup always writes these two values.
		/// </summary>
		private const byte			ExpectedVersion = 250;
		private const byte			ExpectedRevision = 2;

		/// <summary>
		/// Bit masks for the flags byte at offset 12: bit 0 is symmetrical geometry and bit 1 is
		/// traction control, so a byte of 3 sets both.
		/// </summary>
		private const byte			SymmetricalSetup = 1;
		private const byte			TractionControlEnabled = 2;
		/// <summary>
		/// Two-bit mask for one seat in the passenger byte, which packs four seats into bits 0-1,
		/// 2-3, 4-5 and 6-7.
		/// </summary>
		private const byte			PassengerMask = 3;

		private const string		SetupFileExtension = ".set";
		private const string		PrefixMarker = "_";

		/// <summary>
		/// Lookups use the default case-sensitive string comparison, so a filename prefix must
		/// match the constant's capitals and spaces exactly.
		/// </summary>
		private static Dictionary<string, CarTypeEnum> _filenamePrefixToCarTypeMapper;
		private static Dictionary<CarTypeEnum, string> _carTypeTofilenamePrefixMapper;

		/// <summary>
		/// Both tables get the same 19 pairs, so a new car needs a constant plus an entry in each
		/// direction. A duplicate key makes Add throw, which fails the type's initialisation on
		/// first use.
		/// </summary>
		static SetupFileManager()
		{
			_filenamePrefixToCarTypeMapper = new Dictionary<string, CarTypeEnum>();
			_carTypeTofilenamePrefixMapper = new Dictionary<CarTypeEnum, string>();

			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.XFGTi, CarTypeEnum.XFGTi);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.XRGT, CarTypeEnum.XRGT);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.XRGTT, CarTypeEnum.XRGTT);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.RB4, CarTypeEnum.RB4);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.FXO, CarTypeEnum.FXO);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.LX4, CarTypeEnum.LX4);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.LX6, CarTypeEnum.LX6);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.MRT, CarTypeEnum.MRT);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.UF1, CarTypeEnum.UF1);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.RAC, CarTypeEnum.RAC);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.FZ5, CarTypeEnum.FZ5);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.UFR, CarTypeEnum.UFR);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.XFR, CarTypeEnum.XFR);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.FOX, CarTypeEnum.FOX);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.FO8, CarTypeEnum.FO8);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.BF1, CarTypeEnum.BF1);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.FXR, CarTypeEnum.FXR);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.XRR, CarTypeEnum.XRR);
			_filenamePrefixToCarTypeMapper.Add(FilenamePrefixes.FZR, CarTypeEnum.FZR);
			
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.XFGTi, FilenamePrefixes.XFGTi);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.XRGT, FilenamePrefixes.XRGT);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.XRGTT, FilenamePrefixes.XRGTT);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.RB4, FilenamePrefixes.RB4);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.FXO, FilenamePrefixes.FXO);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.LX4, FilenamePrefixes.LX4);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.LX6, FilenamePrefixes.LX6);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.MRT, FilenamePrefixes.MRT);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.UF1, FilenamePrefixes.UF1);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.RAC, FilenamePrefixes.RAC);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.FZ5, FilenamePrefixes.FZ5);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.UFR, FilenamePrefixes.UFR);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.XFR, FilenamePrefixes.XFR);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.FOX, FilenamePrefixes.FOX);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.FO8, FilenamePrefixes.FO8);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.BF1, FilenamePrefixes.BF1);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.FXR, FilenamePrefixes.FXR);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.XRR, FilenamePrefixes.XRR);
			_carTypeTofilenamePrefixMapper.Add(CarTypeEnum.FZR, FilenamePrefixes.FZR);
		}

		/// <summary>
		/// Indexes the table directly, so a car type with no prefix throws KeyNotFoundException.
		/// </summary>
		public static string GetFilenamePrefixFromCarType(CarTypeEnum carType)
		{
			return _carTypeTofilenamePrefixMapper[carType];
		}

		/// <summary>
		/// Expects the prefix with its trailing underscore, as GetSetupInfo passes it; an unknown
		/// or differently cased prefix throws KeyNotFoundException.
		/// </summary>
		public static CarTypeEnum GetCarTypeFromFilenamePrefix(string filenamePrefix)
		{
			return _filenamePrefixToCarTypeMapper[filenamePrefix];
		}

		/// <summary>
		/// Any format mismatch, nonzero padding byte or early end of file throws, so a partly
		/// filled Setup is never returned. The layout is 132 bytes, and anything after that is not
		/// read.
		/// </summary>
		public static Setup ReadSetup(string filename)
		{
			FileInfo fi = new FileInfo(filename);
			CarTypeEnum carType;
			string setupName;

			// Runs before the file is opened, so a bad extension or missing prefix fails without
			// reading any contents. The folder and name it yields go into the new Setup.
			GetSetupInfo(fi, out carType, out setupName);

			FileStream fs = fi.OpenRead();

			// The finally closes the file however the read ends.
			try
			{
				// Bytes 0-5 must match the header exactly; a file shorter than that throws
				// EndOfStreamException from ReadByte before this comparison.
				if (ReadString(fs, SetupFileManager.FileHeader.Length) != SetupFileManager.FileHeader)
				{
					throw new Exception("The file did not have the expected header of an LFS setup file.");
				}

				EatZeroBytes(fs, 1);

				if (ReadByte(fs) != SetupFileManager.ExpectedVersion)
				{
					throw new Exception("The file did not have a version number that is supported by this reader.");
				}

				if (ReadByte(fs) != SetupFileManager.ExpectedRevision)
				{
					throw new Exception("The file did not have a revision number that is supported by this reader.");
				}

				// Bytes 9-11 are padding, which leaves the flags byte at offset 12.
				EatZeroBytes(fs, 3);

				Setup setup = new Setup(carType, fi.DirectoryName, setupName);

				// The two flags are tested separately and other bits are ignored. For example, 2
				// gives traction control only, and 3 gives both flags.
				byte value = ReadByte(fs);

				setup.Geometry.IsSymmetrical = ((value & SymmetricalSetup) == SymmetricalSetup);
				setup.TractionControl.Enabled = ((value & TractionControlEnabled) == TractionControlEnabled);
				EatZeroBytes(fs, 2);

				// The byte is cast to the enum as it is, so a value with no named member passes
				// through unchanged; brake strength fills bytes 16-19.
				setup.TyreBrand = (TyreBrandEnum)ReadByte(fs);
				setup.Brakes.BrakeStrength.Value = ReadFloat(fs);
				setup.Downforce.RearWingAngle.Value = ReadByte(fs);
				setup.Downforce.FrontWingAngle.Value = ReadByte(fs);
				EatZeroBytes(fs, 2);

				setup.Geometry.MaxSteeringLock.Value = ReadByte(fs);
				setup.Geometry.ParallelSteer.Value = ReadByte(fs);
				setup.Brakes.BrakeBalance.Value = ReadByte(fs);
				setup.Brakes.EngineBrakeReduction.Value = ReadByte(fs);

				// The centre diff uses bytes 28-31, with a padding byte at 30 before TorqueSplit.
				setup.Diffs.Diff(DiffLocationEnum.Centre).Type = (DiffTypeEnum)ReadByte(fs);
				setup.Diffs.Diff(DiffLocationEnum.Centre).ViscousTorque.Value = ReadByte(fs);
				EatZeroBytes(fs, 1);
				setup.Diffs.Diff(DiffLocationEnum.Centre).TorqueSplit.Value = ReadByte(fs);

				// Eight ushorts fill bytes 32-47 in this order: seventh gear, final drive, then
				// first to sixth. WriteSetup must keep this order or ratios land on the wrong
				// gears.
				setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear7).Ratio.BaseValue = ReadUshort(fs);
				setup.GearRatios.GearRatio(GearRatioTypeEnum.FinalDrive).Ratio.BaseValue = ReadUshort(fs);
				setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear1).Ratio.BaseValue = ReadUshort(fs);
				setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear2).Ratio.BaseValue = ReadUshort(fs);
				setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear3).Ratio.BaseValue = ReadUshort(fs);
				setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear4).Ratio.BaseValue = ReadUshort(fs);
				setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear5).Ratio.BaseValue = ReadUshort(fs);
				setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear6).Ratio.BaseValue = ReadUshort(fs);

				// Seats are unpacked from the low bits upward, shifting two bits per seat. For
				// example, 147 (binary 10010011) gives front 3, rear left 0, rear centre 1 and
				// rear right 2.
				value = ReadByte(fs);
				setup.Passengers.SetPassenger(PassengerLocationEnum.Front, (PassengerTypeEnum)(value & PassengerMask));
				value >>= 2;
				setup.Passengers.SetPassenger(PassengerLocationEnum.RearLeft, (PassengerTypeEnum)(value & PassengerMask));
				value >>= 2;
				setup.Passengers.SetPassenger(PassengerLocationEnum.RearCentre, (PassengerTypeEnum)(value & PassengerMask));
				value >>= 2;
				setup.Passengers.SetPassenger(PassengerLocationEnum.RearRight, (PassengerTypeEnum)(value & PassengerMask));

				setup.RoofPosition = (RoofPositionEnum)ReadByte(fs);

				setup.TractionControl.Slip.BaseValue = ReadByte(fs);
				setup.TractionControl.EngageSpeed.Value = ReadByte(fs);

				// Each end has five floats followed by four padding bytes: the rear at bytes 52-75
				// and the front at bytes 92-115.
				setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).SpringTravel.Value = ReadFloat(fs);
				setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).SpringStiffness.Value = ReadFloat(fs);
				setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).CompressionDamping.Value = ReadFloat(fs);
				setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).ReboundDamping.Value = ReadFloat(fs);
				setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).AntiRollBarStiffness.Value = ReadFloat(fs);

				EatZeroBytes(fs, 4);

				// The rear block has a padding byte where the front block stores Caster, so the
				// two ends are read with slightly different sequences.
				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).ToeIn.BaseValue = ReadByte(fs);
				EatZeroBytes(fs, 1);
				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).TyreType = (TyreTypeEnum)ReadByte(fs);
				EatZeroBytes(fs, 1);
				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).LeftWheel.Camber.BaseValue = ReadByte(fs);
				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).RightWheel.Camber.BaseValue = ReadByte(fs);
				EatZeroBytes(fs, 2);

				setup.Diffs.Diff(DiffLocationEnum.Rear).Type = (DiffTypeEnum)ReadByte(fs);
				setup.Diffs.Diff(DiffLocationEnum.Rear).ViscousTorque.Value = ReadByte(fs);
				setup.Diffs.Diff(DiffLocationEnum.Rear).PowerLocking.Value = ReadByte(fs);
				setup.Diffs.Diff(DiffLocationEnum.Rear).CoastLocking.Value = ReadByte(fs);

				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).LeftWheel.TyrePressure.Value = ReadUshort(fs);
				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).RightWheel.TyrePressure.Value = ReadUshort(fs);

				setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).SpringTravel.Value = ReadFloat(fs);
				setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).SpringStiffness.Value = ReadFloat(fs);
				setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).CompressionDamping.Value = ReadFloat(fs);
				setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).ReboundDamping.Value = ReadFloat(fs);
				setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).AntiRollBarStiffness.Value = ReadFloat(fs);

				EatZeroBytes(fs, 4);

				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).ToeIn.BaseValue = ReadByte(fs);
				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).Caster.BaseValue = ReadByte(fs);
				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).TyreType = (TyreTypeEnum)ReadByte(fs);
				EatZeroBytes(fs, 1);
				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).LeftWheel.Camber.BaseValue = ReadByte(fs);
				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).RightWheel.Camber.BaseValue = ReadByte(fs);
				EatZeroBytes(fs, 2);

				setup.Diffs.Diff(DiffLocationEnum.Front).Type = (DiffTypeEnum)ReadByte(fs);
				setup.Diffs.Diff(DiffLocationEnum.Front).ViscousTorque.Value = ReadByte(fs);
				setup.Diffs.Diff(DiffLocationEnum.Front).PowerLocking.Value = ReadByte(fs);
				setup.Diffs.Diff(DiffLocationEnum.Front).CoastLocking.Value = ReadByte(fs);

				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).LeftWheel.TyrePressure.Value = ReadUshort(fs);
				setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).RightWheel.TyrePressure.Value = ReadUshort(fs);

				return setup;
			}
			finally
			{
				fs.Close();
			}
		}

		public static void GetSetupInfo(string filename, out CarTypeEnum carType, out string setupName)
		{
			FileInfo fi = new FileInfo(filename);

			GetSetupInfo(fi, out carType, out setupName);
		}

		/// <summary>
		/// Splits a setup filename into car type and setup name without opening the file. For
		/// example, "XR GT TURBO_race_wet.SET" gives the prefix "XR GT TURBO_", car XRGTT and name
		/// "race_wet".
		/// </summary>
		public static void GetSetupInfo(FileInfo fi, out CarTypeEnum carType, out string setupName)
		{
			// The extension is lowered before comparing, so ".SET" passes; a name with no
			// extension gives an empty string and throws.
			if (fi.Extension.ToLower() != SetupFileExtension)
			{
				throw new Exception("The supplied filename does not have the correct file extension.");
			}

			int pos = fi.Name.IndexOf(PrefixMarker);

			// The post-increment tests the original index against -1, then moves pos past the
			// underscore. The prefix therefore keeps its underscore, and the name starts after it:
			// for "LX4_a.set", IndexOf gives 3 and pos becomes 4.
			if (pos++ == -1)
			{
				throw new Exception("The filename does not appear to contain a car type prefix.");
			}

			// A name that starts with an underscore yields the prefix "_", which is not in the
			// table, so the lookup throws.
			carType = GetCarTypeFromFilenamePrefix(fi.Name.Substring(0, pos));
			setupName = fi.Name.Substring(pos);

			// The suffix is stripped in any case, as the extension check above allows.
			if (setupName.ToLower().EndsWith(SetupFileExtension))
			{
				setupName = setupName.Remove(setupName.Length - SetupFileExtension.Length);
			}
		}

		#region Local Reading Functions

		/// <summary>
		/// Consumes count bytes that must all be zero and throws on the first nonzero one; a count
		/// of zero reads nothing. This keeps the reader in step with the zeros the writer puts in
		/// padding.
		/// </summary>
		static void EatZeroBytes(FileStream fs, int count)
		{
			for (int i = 0; i < count; i++)
			{
				if (SetupFileManager.ReadByte(fs) != 0)
				{
					throw new Exception("Non zero byte found in unused byte. Possibe filee format change?");
				}
			}
		}

		/// <summary>
		/// Narrows the int from FileStream.ReadByte to a byte. The end of the file (-1) throws, so a
		/// short file is refused instead of reading 255s.
		/// </summary>
		static byte ReadByte(FileStream fs)
		{
			int value = fs.ReadByte();

			if (value == -1)
			{
				throw new EndOfStreamException("The file ended before the whole setup was read.");
			}

			return (byte)value;
		}

		/// <summary>
		/// Reads one byte at a time through ReadByte, so a short file throws EndOfStreamException
		/// instead of returning a partly filled array.
		/// </summary>
		static byte[] ReadBytes(FileStream fs, int count)
		{
			byte[] bytes = new byte[count];

			for (int i = 0; i < count; i++)
			{
				bytes[i] = SetupFileManager.ReadByte(fs);
			}

			return bytes;
		}

		/// <summary>
		/// Maps each byte straight to the char with the same code (0-255) without any text
		/// encoding; WriteString reverses this.
		/// </summary>
		static string ReadString(FileStream fs, int count)
		{
			string s = ""; 

			for (int i = 0; i < count; i++)
			{
				s += (char)SetupFileManager.ReadByte(fs);
			}

			return s;
		}

		/// <summary>
		/// BitConverter uses the host's byte order, which is the same order GetBytes produces in
		/// WriteUshort. On a little-endian host, bytes 0x34 0x12 give 4660.
		/// </summary>
		static ushort ReadUshort(FileStream fs)
		{
			return System.BitConverter.ToUInt16(ReadBytes(fs, 2), 0);
		}

		static float ReadFloat(FileStream fs)
		{
			return System.BitConverter.ToSingle(ReadBytes(fs, 4), 0);
		}

		#endregion

		/// <summary>
		/// Writes the same 132-byte sequence that ReadSetup consumes, and writes every padding
		/// position as zero so that EatZeroBytes accepts the file.
		/// </summary>
		public static void WriteSetup(Setup setup)
		{
			// For example, Path "data", Type LX4 and Name "wet" give data\LX4_wet.set. A car type
			// with no prefix throws here, before any file is opened.
			string filename = setup.Path + "\\" + GetFilenamePrefixFromCarType(setup.Type) + setup.Name + SetupFileExtension;

			FileInfo fi = new FileInfo(filename);
			FileStream fs = fi.OpenWrite();

			// The finally closes the file even when a write fails.
			try
			{
				// The header, one zero, the version, the revision and three zeros fill bytes 0-11,
				// matching the checks in ReadSetup.
				WriteString(fs, FileHeader);
				WriteByte(fs);
				WriteByte(fs, ExpectedVersion);
				WriteByte(fs, ExpectedRevision);
				WriteBytes(fs, new byte[] {0, 0, 0});

				// Both flags go into bits 0 and 1, as ReadSetup expects.
				byte value = (byte)((setup.Geometry.IsSymmetrical ? SymmetricalSetup : 0) + (setup.TractionControl.Enabled ? TractionControlEnabled : 0));
				WriteByte(fs, value);

				WriteBytes(fs, new byte[] { 0, 0 });

				WriteByte(fs, (byte)setup.TyreBrand);
				WriteFloat(fs, setup.Brakes.BrakeStrength.Value);
				WriteByte(fs, setup.Downforce.RearWingAngle.Value);
				WriteByte(fs, setup.Downforce.FrontWingAngle.Value);
				WriteBytes(fs, new byte[] { 0, 0 });

				WriteByte(fs, setup.Geometry.MaxSteeringLock.Value);
				WriteByte(fs, setup.Geometry.ParallelSteer.Value);
				WriteByte(fs, setup.Brakes.BrakeBalance.Value);
				WriteByte(fs, setup.Brakes.EngineBrakeReduction.Value);

				WriteByte(fs, (byte)setup.Diffs.Diff(DiffLocationEnum.Centre).Type);
				WriteByte(fs, setup.Diffs.Diff(DiffLocationEnum.Centre).ViscousTorque.Value);
				WriteByte(fs);
				WriteByte(fs, setup.Diffs.Diff(DiffLocationEnum.Centre).TorqueSplit.Value);

				// Same order as ReadSetup: seventh gear, final drive, then first to sixth. Each
				// BaseValue is cast to fill exactly two bytes.
				WriteUshort(fs, (ushort)setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear7).Ratio.BaseValue);		
				WriteUshort(fs, (ushort)setup.GearRatios.GearRatio(GearRatioTypeEnum.FinalDrive).Ratio.BaseValue);		
				WriteUshort(fs, (ushort)setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear1).Ratio.BaseValue);		
				WriteUshort(fs, (ushort)setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear2).Ratio.BaseValue);		
				WriteUshort(fs, (ushort)setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear3).Ratio.BaseValue);		
				WriteUshort(fs, (ushort)setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear4).Ratio.BaseValue);		
				WriteUshort(fs, (ushort)setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear5).Ratio.BaseValue);		
				WriteUshort(fs, (ushort)setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear6).Ratio.BaseValue);

				// Each seat is shifted into its own two-bit slot, with the front seat lowest. For
				// example, front 3, rear left 0, rear centre 1 and rear right 2 give 3 + 0 + 16 +
				// 128 = 147.
				int p1 = (int)setup.Passengers.Passenger(PassengerLocationEnum.Front);
				int p2 = ((int)setup.Passengers.Passenger(PassengerLocationEnum.RearLeft)) << 2;
				int p3 = ((int)setup.Passengers.Passenger(PassengerLocationEnum.RearCentre)) << 4;
				int p4 = ((int)setup.Passengers.Passenger(PassengerLocationEnum.RearRight)) << 6;

				value = (byte)(p1 + p2 + p3 + p4);
				WriteByte(fs, value);

				WriteByte(fs, (byte)setup.RoofPosition);

				WriteByte(fs, (byte)setup.TractionControl.Slip.BaseValue);
				WriteByte(fs, setup.TractionControl.EngageSpeed.Value);

				WriteFloat(fs, setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).SpringTravel.Value);
				WriteFloat(fs, setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).SpringStiffness.Value);
				WriteFloat(fs, setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).CompressionDamping.Value);
				WriteFloat(fs, setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).ReboundDamping.Value);
				WriteFloat(fs, setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).AntiRollBarStiffness.Value);

				WriteBytes(fs, new byte[] { 0, 0, 0, 0 });

				WriteByte(fs, (byte)setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).ToeIn.BaseValue);
				// This zero sits at the rear block's equivalent of the front Caster byte, and
				// matches the padding that ReadSetup skips after rear toe-in.
				WriteByte(fs);
				WriteByte(fs, (byte)setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).TyreType);
				WriteByte(fs);
				WriteByte(fs, (byte)setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).LeftWheel.Camber.BaseValue);
				WriteByte(fs, (byte)setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).RightWheel.Camber.BaseValue);
				WriteBytes(fs, new byte[] { 0, 0 });

				WriteByte(fs, (byte)setup.Diffs.Diff(DiffLocationEnum.Rear).Type);
				WriteByte(fs, setup.Diffs.Diff(DiffLocationEnum.Rear).ViscousTorque.Value);
				WriteByte(fs, setup.Diffs.Diff(DiffLocationEnum.Rear).PowerLocking.Value);
				WriteByte(fs, setup.Diffs.Diff(DiffLocationEnum.Rear).CoastLocking.Value);

				WriteUshort(fs, setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).LeftWheel.TyrePressure.Value);
				WriteUshort(fs, setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).RightWheel.TyrePressure.Value);

				WriteFloat(fs, setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).SpringTravel.Value);
				WriteFloat(fs, setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).SpringStiffness.Value);
				WriteFloat(fs, setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).CompressionDamping.Value);
				WriteFloat(fs, setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).ReboundDamping.Value);
				WriteFloat(fs, setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).AntiRollBarStiffness.Value);

				WriteBytes(fs, new byte[] { 0, 0, 0, 0 });

				WriteByte(fs, (byte)setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).ToeIn.BaseValue);
				WriteByte(fs, (byte)setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).Caster.BaseValue);
				WriteByte(fs, (byte)setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).TyreType);
				WriteByte(fs);
				WriteByte(fs, (byte)setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).LeftWheel.Camber.BaseValue);
				WriteByte(fs, (byte)setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).RightWheel.Camber.BaseValue);
				WriteBytes(fs, new byte[] { 0, 0 });

				WriteByte(fs, (byte)setup.Diffs.Diff(DiffLocationEnum.Front).Type);
				WriteByte(fs, setup.Diffs.Diff(DiffLocationEnum.Front).ViscousTorque.Value);
				WriteByte(fs, setup.Diffs.Diff(DiffLocationEnum.Front).PowerLocking.Value);
				WriteByte(fs, setup.Diffs.Diff(DiffLocationEnum.Front).CoastLocking.Value);

				WriteUshort(fs, setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).LeftWheel.TyrePressure.Value);
				WriteUshort(fs, setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).RightWheel.TyrePressure.Value);
			}
			finally
			{
				fs.Close();
			}
		}

		#region Local Writing Functions

		/// <summary>
		/// Writes a single zero, used for one-byte padding positions.
		/// </summary>
		static void WriteByte(FileStream fs)
		{
			WriteByte(fs, 0);
		}

		static void WriteByte(FileStream fs, byte value)
		{
			fs.WriteByte(value);
		}

		static void WriteBytes(FileStream fs, byte[] value)
		{
			int len = value.Length;

			for (int i = 0; i < len; i++)
			{
				fs.WriteByte(value[i]);
			}
		}

		/// <summary>
		/// Keeps only the low eight bits of each char, which is the inverse of ReadString for codes
		/// up to 255.
		/// </summary>
		static void WriteString(FileStream fs, string value)
		{
			int len = value.Length;

			for (int i = 0; i < len; i++)
			{
				fs.WriteByte((byte)value[i]);
			}
		}

		/// <summary>
		/// GetBytes gives two bytes in host byte order, the order ReadUshort expects; WriteFloat
		/// does the same with four bytes.
		/// </summary>
		static void WriteUshort(FileStream fs, ushort value)
		{
			WriteBytes(fs, System.BitConverter.GetBytes(value));
		}

		static void WriteFloat(FileStream fs, float value)
		{
			WriteBytes(fs, System.BitConverter.GetBytes(value));
		}

		#endregion
	}
}
