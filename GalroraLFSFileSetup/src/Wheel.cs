/*
 * Holds one wheel's tyre pressure, a ushort from 30 to 400 kPa, and its camber. Camber is a
 * ScaledValue mapping base steps 0 to 90 onto -4.5 to 4.5 degrees, so each step is 0.1 degrees and
 * base 45 reads as 0. The second constructor builds a wheel for a given side with values copied
 * from another wheel. GeometryArea uses it when symmetry is turned on.
 */
using System;

namespace Galrora.LFS.File.Setup
{
    public class Wheel
    {
        // Units, min and max values for the TyrePressure and Camber settings
        private const string TyrePressureUnits = "kPa";
        private const UInt16 TyrePressureMin = 30;
        private const UInt16 TyrePressureMax = 400;

        private const string CamberUnits = "Deg";
        private const byte CamberBaseMin = 0;
        private const byte CamberBaseMax = 90;
        private const double CamberMin = -4.5;
        private const double CamberMax = 4.5;

        private WheelLocationEnum _location;
        private RangedValue<ushort> _tyrePressure =
            new RangedValue<ushort>(TyrePressureUnits, TyrePressureMin, TyrePressureMax);
        private ScaledValue _camber =
            new ScaledValue(CamberUnits, CamberBaseMin, CamberBaseMax, CamberMin, CamberMax);

        public Wheel(WheelLocationEnum location)
        {
            _location = location;
        }

        /// <summary>
        /// The values are copied into this wheel's own RangedValue and ScaledValue, so later
        /// changes to either wheel do not reach the other. A null copyFrom throws
        /// NullReferenceException at the first read.
        /// </summary>
        public Wheel(WheelLocationEnum location, Wheel copyFrom)
        {
            _location = location;
            _tyrePressure.Value = copyFrom.TyrePressure.Value;
            // Copying through Value rounds back to the nearest base step, so the copy keeps the
            // source's base value.
            _camber.Value = copyFrom.Camber.Value;
        }

        public WheelLocationEnum Location
        {
            get { return _location; }
        }

        public RangedValue<ushort> TyrePressure
        {
            get { return _tyrePressure; }
        }

        public ScaledValue Camber
        {
            get { return _camber; }
        }
    }
}
