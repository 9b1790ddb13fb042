/*
 * Creates one Suspension for each value that SuspensionLocationEnum defines and returns them by
 * location. The same instance comes back each time, so changes made through it are kept. An
 * undefined location throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace Galrora.LFS.File.Setup
{
    public class SuspensionLocations
    {
        private Dictionary<SuspensionLocationEnum, Suspension> _suspensionSettings =
            new Dictionary<SuspensionLocationEnum, Suspension>();

        public SuspensionLocations()
        {
            SuspensionLocationEnum location;

            foreach (int i in Enum.GetValues(typeof(SuspensionLocationEnum)))
            {
                location = (SuspensionLocationEnum)i;
                _suspensionSettings.Add(location, new Suspension(location));
            }
        }

        public Suspension Suspension(SuspensionLocationEnum location)
        {
            return _suspensionSettings[location];
        }
    }
}
