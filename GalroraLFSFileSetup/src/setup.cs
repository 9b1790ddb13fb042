/*
 * Holds one car setup: its car type, folder and name, which WriteSetup combines into the filename,
 * plus the component objects that file fields are read into and written from. Every component is
 * created along with the Setup, so none is null when construction ends. Only Downforce can be
 * replaced afterwards; Type and Path stay fixed.
 */
using System;

namespace Galrora.LFS.File.Setup
{
	public class Setup
	{
		public const bool DefaultGeometrySymmertricalMode = false;

		CarTypeEnum _type;
		string _path;
		string _name;

		RoofPositionEnum _roofPosition;
		TyreBrandEnum _tyreBrand;

		Brakes _brakes = new Brakes();
		Diffs _diffs = new Diffs();
		Downforce _downforce = new Downforce();
		GearRatios _gearRatios = new GearRatios();
		Geometry _geometry = new Geometry();
		Passengers _passengers = new Passengers();
		SuspensionLocations _suspensionLocations = new SuspensionLocations();
		TractionControl _tractionControl = new TractionControl();

		public Setup(CarTypeEnum type, string path, string name)
		{
			_type = type;
			_path = path;
			_name = name;
		}

		public CarTypeEnum Type
		{
			get { return _type; }
		}

		public string Path
		{
			get { return _path; }
		}

		/// <summary>
		/// Changing Name changes the file WriteSetup writes to, because the filename is rebuilt
		/// from Path, the car prefix and this value.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public Brakes Brakes
		{
			get { return _brakes; }
		}

		public Diffs Diffs
		{
			get { return _diffs; }
		}

		public Downforce Downforce
		{
			get { return _downforce; }
			set { _downforce = value; }
		}

		public GearRatios GearRatios
		{
			get { return _gearRatios; }
		}

		public Geometry Geometry
		{
			get { return _geometry; }
		}

		public Passengers Passengers
		{
			get { return _passengers; }
		}

		public RoofPositionEnum RoofPosition
		{
			get { return _roofPosition; }
			set { _roofPosition = value; }
		}

		public SuspensionLocations SuspensionLocations
		{
			get { return _suspensionLocations; }
		}

		public TractionControl TractionControl
		{
			get { return _tractionControl; }
		}

		public TyreBrandEnum TyreBrand
		{
			get { return _tyreBrand; }
			set { _tyreBrand = value; }
		}
	}
}
