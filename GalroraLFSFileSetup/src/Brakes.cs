/*
 * Holds the brake settings of a setup as three bounded values: brake strength from 0 to 4000 Nm,
 * brake balance from 5 to 95 percent, and engine brake reduction from 0 to 100 percent. Each value
 * starts at its minimum because RangedValue starts there.
 */
namespace Galrora.LFS.File.Setup
{
    public class Brakes
    {
        // Units, min and max values for each of the ranged values
        private const string BrakeStrengthUnits = "Nm";
        private const float BrakeStrengthMin = 0;
        private const float BrakeStrengthMax = 4000;

        private const string BrakeBalanceUnits = "%";
        private const byte BrakeBalanceMin = 5;
        private const byte BrakeBalanceMax = 95;

        private const string EngineBrakeReductionUnits = "%";
        private const byte EngineBrakeReductionMin = 0;
        private const byte EngineBrakeReductionMax = 100;

        private RangedValue<float> _brakeStrength =
            new RangedValue<float>(BrakeStrengthUnits, BrakeStrengthMin, BrakeStrengthMax);
        private RangedValue<byte> _brakeBalance =
            new RangedValue<byte>(BrakeBalanceUnits, BrakeBalanceMin, BrakeBalanceMax);
        private RangedValue<byte> _engineBrakeReduction =
            new RangedValue<byte>(EngineBrakeReductionUnits, EngineBrakeReductionMin,
            EngineBrakeReductionMax);

        /// <summary>
        /// There is no setter, and every call returns the same RangedValue instance. Writes to its
        /// Value stay in this Brakes object, and a write outside the range throws.
        /// </summary>
        public RangedValue<float> BrakeStrength
        {
            get { return _brakeStrength; }
        }

        public RangedValue<byte> BrakeBalance
        {
            get { return _brakeBalance; }
        }

        public RangedValue<byte> EngineBrakeReduction
        {
            get { return _engineBrakeReduction; }
        }
    }
}
