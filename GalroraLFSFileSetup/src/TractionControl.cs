/*
 * Holds traction control as an on/off flag plus two bounded settings. Slip is a ScaledValue whose
 * base steps 0 to 100 map onto 0 to 10 degrees, so base 35 reads as 3.5. Engage speed is a byte
 * from 0 to 20 m/s. The flag does not gate the settings, which stay readable and writable while
 * disabled.
 */
using System;

namespace Galrora.LFS.File.Setup
{
    public class TractionControl
    {
        // Units, min and max values for the Slip and EngageSpeed settings
        private const string SlipUnits = "Degrees";
        private const UInt64 SlipBaseMin = 0;
        private const UInt64 SlipBaseMax = 100;
        private const double SlipMin = 0;
        private const double SlipMax = 10;

        private const string EngageSpeedUnits = "m/s";
        private const byte EngageSpeedMin = 0;
        private const byte EngageSpeedMax = 20;

        private bool _enabled;
        private ScaledValue _slip =
            new ScaledValue(SlipUnits, SlipBaseMin, SlipBaseMax, SlipMin, SlipMax);
        private RangedValue<byte> _engageSpeed =
            new RangedValue<byte>(EngageSpeedUnits, EngageSpeedMin, EngageSpeedMax);

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public ScaledValue Slip
        {
            get { return _slip; }
        }

        public RangedValue<byte> EngageSpeed
        {
            get { return _engageSpeed; }
        }
    }
}
