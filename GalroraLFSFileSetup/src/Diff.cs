/*
 * Models one differential, fixed to a location when built, with a type and bounded settings that
 * start at set defaults rather than at their range minimums. Which settings can be read depends on
 * the location. A centre diff exposes torque split but throws on power locking, coast locking and
 * preload, and every other location does the reverse. For a centre diff, the type setter also
 * refuses any type whose integer value CentralDiffTypeEnum does not define.
 */
using System;

namespace Galrora.LFS.File.Setup
{
    public class Diff
    {
        // Units, min and max values for each of the ranged values
        private const string ViscousTorqueUnits = "Nms/rad";
        private const byte ViscousTorqueMin = 1;
        private const byte ViscousTorqueMax = 20;

        /// <summary>
        /// Power and coast locking share these units and limits, but each has its own RangedValue
        /// below.
        /// </summary>
        private const string LockingUnits = "%";
        private const byte LockingMin = 0;
        private const byte LockingMax = 100;

        private const string PreloadUnits = "Nm";
        private const ushort PreloadMin = 0;
        private const ushort PreloadMax = 800;

        private const string TorqueSplitUnits = "%";
        private const byte TorqueSplitMin = 0;
        private const byte TorqueSplitMax = 100;

        // Default values for each of the ranged values
        private const byte DefaultViscousTorque = 15;
        private const byte DefaultPowerLocking = 60;
        private const byte DefaultCoastLocking = 40;
        private const ushort DefaultPreload = 110;
        private const byte DefaultTorqueSplit = 50;

        private DiffLocationEnum _location;
        /// <summary>
        /// The constructor never sets this, so it holds the default value of DiffTypeEnum until the
        /// Type setter runs. That default is not checked against CentralDiffTypeEnum.
        /// </summary>
        private DiffTypeEnum _type;
        private RangedValue<byte> _viscousTorque =
            new RangedValue<byte>(ViscousTorqueUnits, ViscousTorqueMin, ViscousTorqueMax);
        private RangedValue<byte> _powerLocking =
            new RangedValue<byte>(LockingUnits, LockingMin, LockingMax);
        private RangedValue<byte> _coastLocking =
            new RangedValue<byte>(LockingUnits, LockingMin, LockingMax);
        private RangedValue<ushort> _preload =
            new RangedValue<ushort>(PreloadUnits, PreloadMin, PreloadMax);
        private RangedValue<byte> _torqueSplit =
            new RangedValue<byte>(TorqueSplitUnits, TorqueSplitMin, TorqueSplitMax);

        public Diff(DiffLocationEnum location)
        {
            _location = location;

            // Defaults go through Value, so each must lie in its range or the constructor throws;
            // for example, preload 110 lies within 0 to 800. Every setting gets a default, even
            // where its getter throws for this location.
            _viscousTorque.Value = DefaultViscousTorque;
            _powerLocking.Value = DefaultPowerLocking;
            _coastLocking.Value = DefaultCoastLocking;
            _preload.Value = DefaultPreload;
            _torqueSplit.Value = DefaultTorqueSplit;
        }

        public DiffLocationEnum Location
        {
            get { return _location; }
        }

        public DiffTypeEnum Type
        {
            get { return _type; }
            set
            {
                // A centre diff takes only the types that CentralDiffTypeEnum lists.
                if (Location == DiffLocationEnum.Centre)
                {
                    // The DiffTypeEnum is cast to int, and the check asks whether
                    // CentralDiffTypeEnum defines that number. So the two enums are matched by
                    // numeric value, not by name.
                    if (!Enum.IsDefined(typeof(CentralDiffTypeEnum), (int)value))
                        throw new Exception("The diff type " + value.ToString() +
                            " is not available on a central diff.");
                }
                _type = value;
            }
        }

        public RangedValue<byte> ViscousTorque
        {
            get { return _viscousTorque; }
        }

        public RangedValue<byte> PowerLocking
        {
            get
            {
                // The guard sits on the getter only, so a centre diff still stores this value and
                // its default, but callers cannot reach it.
                if (Location == DiffLocationEnum.Centre)
                    throw new Exception("The power locking setting is not available on a central diff.");
                return _powerLocking;
            }
        }

        public RangedValue<byte> CoastLocking
        {
            get
            {
                if (Location == DiffLocationEnum.Centre)
                    throw new Exception("The coast locking setting is not available on a central diff.");
                return _coastLocking;
            }
        }

        public RangedValue<ushort> Preload
        {
            get
            {
                if (Location == DiffLocationEnum.Centre)
                    throw new Exception("The preload setting is not available on a central diff.");
                return _preload;
            }
        }

        public RangedValue<byte> TorqueSplit
        {
            get
            {
                // This is the opposite test to the other guarded getters: only Centre passes.
                if (Location != DiffLocationEnum.Centre)
                    throw new Exception("The torque split setting is only available on a central diff.");
                return _torqueSplit;
            }
        }
    }
}
