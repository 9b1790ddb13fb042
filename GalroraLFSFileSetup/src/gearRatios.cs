/*
 * Creates one GearRatio for each GearRatioTypeEnum value at construction and returns it by type,
 * so repeated lookups of a gear return the same object.
 */
using System;
using System.Collections.Generic;

namespace Galrora.LFS.File.Setup
{
	public class GearRatios
	{
		Dictionary<GearRatioTypeEnum, GearRatio> _gearRatios = new Dictionary<GearRatioTypeEnum, GearRatio>();

		public GearRatios()
		{
			foreach (int item in Enum.GetValues(typeof(GearRatioTypeEnum)))
			{
				GearRatioTypeEnum type = (GearRatioTypeEnum)item;
				_gearRatios.Add(type, new GearRatio(type));
			}
		}

		public GearRatio GearRatio(GearRatioTypeEnum type)
		{
			return _gearRatios[type];
		}
	}
}
