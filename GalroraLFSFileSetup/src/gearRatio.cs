/*
 * Pairs a gear slot with its ratio, a ScaledValue whose base range 0-65535 matches the file's
 * two-byte field and whose ratio range is 0.5 to 7.5.
 */
using System;

namespace Galrora.LFS.File.Setup
{
	public class GearRatio
	{
		const string RatioUnits = "";
		const ulong BaseRatioMin = 0;
		const ulong BaseRatioMax = 65535;
		const double RatioMin = 0.5;
		const double RatioMax = 7.5;

		GearRatioTypeEnum _type;
		ScaledValue _ratio = new ScaledValue(RatioUnits, BaseRatioMin, BaseRatioMax, RatioMin, RatioMax);

		public GearRatio(GearRatioTypeEnum type)
		{
			_type = type;
		}

		public GearRatioTypeEnum Type
		{
			get { return _type; }
		}


		public ScaledValue Ratio
		{
			get { return _ratio; }
		}
	}
}
