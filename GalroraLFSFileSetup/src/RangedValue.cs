/*
 * Wraps a value with units and inclusive bounds. The value starts at the minimum, and the setter
 * throws for anything outside min to max, comparing through IComparable.
 */
using System;

namespace Galrora.LFS.File.Setup
{
    public class RangedValue<T> where T : IComparable, IConvertible
    {
        private string _units;
        private T _min;
        private T _max;
        private T _value;

        public RangedValue(string units, T min, T max)
        {
            _units = units;
            _min = min;
            _max = max;

            _value = _min;
        }

        public string Units
        {
            get { return _units; }
        }

        public T Min
        {
            get { return _min; }
        }

        public T Max
        {
            get { return _max; }
        }

        public T Value
        {
            get { return _value; }
            set
            {
                // CompareTo is called on the new value with the bound as its argument. For float,
                // NaN compares below every number, so NaN is rejected as too small.
                if(value.CompareTo(_min) < 0)
                    throw new Exception("The value " + value.ToString() + " too small. Minimum is " + _min.ToString());

                if(value.CompareTo(_max) > 0)
                    throw new Exception("The value " + value.ToString() + " too large. Maximum is " + _max.ToString());

                _value = value;
            }
        }
    }
}
