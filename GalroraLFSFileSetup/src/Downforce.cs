/*
 * Holds the front and rear wing angles in degrees as bounded bytes, front from 0 to 15 and rear
 * from 0 to 30. Both start at 0. Callers change them through the Value of the RangedValue each
 * getter returns, and a write outside the range throws.
 */
namespace Galrora.LFS.File.Setup
{
    public class Downforce
    {
        // Units, min and max values for each of the ranged values
        private const string FrontWingAngleUnits = "Deg";
        private const byte FrontWingAngleMin = 0;
        private const byte FrontWingAngleMax = 15;

        private const string RearWingAngleUnits = "Deg";
        private const byte RearWingAngleMin = 0;
        private const byte RearWingAngleMax = 30;

        private RangedValue<byte> _frontWingAngle =
            new RangedValue<byte>(FrontWingAngleUnits, FrontWingAngleMin, FrontWingAngleMax);
        private RangedValue<byte> _rearWingAngle =
            new RangedValue<byte>(RearWingAngleUnits, RearWingAngleMin, RearWingAngleMax);

        public RangedValue<byte> FrontWingAngle
        {
            get { return _frontWingAngle; }
        }

        public RangedValue<byte> RearWingAngle
        {
            get { return _rearWingAngle; }
        }
    }
}
