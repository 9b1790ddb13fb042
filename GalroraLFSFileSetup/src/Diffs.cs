/*
 * Builds one Diff for each value that DiffLocationEnum defines, then returns them by location.
 * Asking for an undefined location makes the dictionary lookup throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace Galrora.LFS.File.Setup
{
    public class Diffs
    {
        private Dictionary<DiffLocationEnum, Diff> _diffs = new Dictionary<DiffLocationEnum, Diff>();

        public Diffs()
        {
            DiffLocationEnum location;

            foreach (int i in Enum.GetValues(typeof(DiffLocationEnum)))
            {
                location = (DiffLocationEnum)i;
                _diffs.Add(location, new Diff(location));
            }
        }

        public Diff Diff(DiffLocationEnum location)
        {
            return _diffs[location];
        }
    }
}
