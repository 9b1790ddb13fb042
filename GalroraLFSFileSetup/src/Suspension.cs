/*
 * Holds five float suspension settings for one location. Their bounds span the whole float range,
 * so the setter rejects only NaN and the two infinities. Each setting starts at Single.MinValue,
 * the range minimum, rather than at zero.
 */
using System;

namespace Galrora.LFS.File.Setup
{
    public class Suspension
    {
        // Units, min and max values for each of the ranged values
        private const string SpringTravelUnits = "m";
        /// <summary>
        /// Single.MinValue is the most negative finite float, not the smallest positive one, so
        /// negative values pass the range check.
        /// </summary>
        private const float SpringTravelMin = Single.MinValue;
        private const float SpringTravelMax = Single.MaxValue;

        private const string SpringStiffnessUnits = "kN/m";
        private const float SpringStiffnessMin = Single.MinValue;
        private const float SpringStiffnessMax = Single.MaxValue;

        /// <summary>
        /// The damping and anti-roll bar values carry kN/m as their units string. Nothing here
        /// converts units; the string is only reported through Units.
        /// </summary>
        private const string CompressionDampingUnits = "kN/m";
        private const float CompressionDampingMin = Single.MinValue;
        private const float CompressionDampingMax = Single.MaxValue;

        private const string ReboundDampingUnits = "kN/m";
        private const float ReboundDampingMin = Single.MinValue;
        private const float ReboundDampingMax = Single.MaxValue;

        private const string AntiRollBarStiffnessUnits = "kN/m";
        private const float AntiRollBarStiffnessMin = Single.MinValue;
        private const float AntiRollBarStiffnessMax = Single.MaxValue;

        private SuspensionLocationEnum _location;
        private RangedValue<float> _springTravel =
            new RangedValue<float>(SpringTravelUnits, SpringTravelMin, SpringTravelMax);
        private RangedValue<float> _springStiffness =
            new RangedValue<float>(SpringStiffnessUnits, SpringStiffnessMin, SpringStiffnessMax);
        private RangedValue<float> _compressionDamping =
            new RangedValue<float>(CompressionDampingUnits, CompressionDampingMin,
            CompressionDampingMax);
        private RangedValue<float> _reboundDamping =
            new RangedValue<float>(ReboundDampingUnits, ReboundDampingMin, ReboundDampingMax);
        private RangedValue<float> _antiRollBarStiffness =
            new RangedValue<float>(AntiRollBarStiffnessUnits, AntiRollBarStiffnessMin,
            AntiRollBarStiffnessMax);

        /// <summary>
        /// Only the location is set here. Every RangedValue keeps its initial minimum until a
        /// caller writes Value.
        /// </summary>
        public Suspension(SuspensionLocationEnum location)
        {
            _location = location;
        }

        public SuspensionLocationEnum Location
        {
            get { return _location; }
        }

        public RangedValue<float> SpringTravel
        {
            get { return _springTravel; }
        }

        public RangedValue<float> SpringStiffness
        {
            get { return _springStiffness; }
        }

        public RangedValue<float> CompressionDamping
        {
            get { return _compressionDamping; }
        }

        public RangedValue<float> ReboundDamping
        {
            get { return _reboundDamping; }
        }

        public RangedValue<float> AntiRollBarStiffness
        {
            get { return _antiRollBarStiffness; }
        }
    }
}
