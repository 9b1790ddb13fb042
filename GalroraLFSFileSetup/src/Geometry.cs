/*
 * Holds the steering settings and one GeometryArea for each value of GeometryAreaLocationEnum. The
 * areas are built in the constructor and fetched by location. Symmetry is set on all areas at once
 * but read back only from the Front area, so the getter relies on the enum defining Front.
 */
using System;
using System.Collections.Generic;

namespace Galrora.LFS.File.Setup
{
    public class Geometry
    {
        // Units, min and max values for each of the ranged values
        private const string MaxSteeringLockUnits = "Deg";
        private const byte MaxSteeringLockMin = 9;
        private const byte MaxSteeringLockMax = 36;

        private const string ParallelSteeringUnits = "%";
        private const byte ParallelSteeringMin = 0;
        private const byte ParallelSteeringMax = 100;

        private RangedValue<byte> _maxSteeringLock =
            new RangedValue<byte>(MaxSteeringLockUnits, MaxSteeringLockMin, MaxSteeringLockMax);
        private RangedValue<byte> _parallelSteer =
            new RangedValue<byte>(ParallelSteeringUnits, ParallelSteeringMin, ParallelSteeringMax);
        private Dictionary<GeometryAreaLocationEnum, GeometryArea> _geometryAreas =
            new Dictionary<GeometryAreaLocationEnum, GeometryArea>();

        public Geometry()
        {
            GeometryAreaLocationEnum location;

            foreach (int i in Enum.GetValues(typeof(GeometryAreaLocationEnum)))
            {
                location = (GeometryAreaLocationEnum)i;
                _geometryAreas.Add(location, new GeometryArea(location));
            }
        }

        public RangedValue<byte> MaxSteeringLock
        {
            get { return _maxSteeringLock; }
        }

        public RangedValue<byte> ParallelSteer
        {
            get { return _parallelSteer; }
        }

        public bool IsSymmetrical
        {
            // Only Front is read. The setter keeps all areas equal, so this value holds for every
            // area unless one is changed directly through GeometryArea(location).
            get { return _geometryAreas[GeometryAreaLocationEnum.Front].IsSymmetrical; }
            set
            {
                // When an area is switched to symmetrical, it copies its left wheel onto a fresh
                // right wheel, as GeometryArea.IsSymmetrical does.
                foreach (GeometryArea area in _geometryAreas.Values)
                    area.IsSymmetrical = value;
            }
        }

        public GeometryArea GeometryArea(GeometryAreaLocationEnum location)
        {
            return _geometryAreas[location];
        }
    }
}
