using System;

namespace Galrora.LFS.File.Setup
{
    /// <summary>
    /// Keeps an integer base value and exposes it linearly mapped onto the real range Min..Max.
    /// </summary>
    public class ScaledValue
    {
        /*
         * Example: Camber (in Degrees)
         *          Base min is 0
         *          Base max is 90
         *          Min is -5.0 degrees
         *          Max is 5.0 degrees
         */

        private string _units;
        private UInt64 _baseValue;
        private UInt64 _baseMin;
        private UInt64 _baseMax;
        private double _min;
        private double _max;

        public ScaledValue(string units, UInt64 baseMin, UInt64 baseMax, double min, double max)
        {
            _units = units;
            _baseMin = baseMin;
            _baseMax = baseMax;
            _baseValue = _baseMin;
            _min = min;
            _max = max;
        }

        public string Units
        {
            get { return _units; }
        }

        public UInt64 BaseMin
        {
            get { return _baseMin; }
        }

        public UInt64 BaseMax
        {
            get { return _baseMax; }
        }

        public double Min
        {
            get { return _min; }
        }

        public double Max
        {
            get { return _max; }
        }

        /// <summary>
        /// Base bounds are inclusive; changing BaseValue changes Value accordingly.
        /// </summary>
        public UInt64 BaseValue
        {
            get { return _baseValue; }
            set
            {
                if (value < _baseMin)
                {
                    throw new Exception("The base value " + value.ToString() +
                        " too small. Minimum is " + _baseMin.ToString());
                }

                if (value > _baseMax)
                {
                    throw new Exception("The base value " + value.ToString() +
                        " too large. Maximum is " + _baseMax.ToString());
                }

                _baseValue = value;
            }
        }

        // Convert the base value to the scaled value on the fly
        public double Value
        {
            // With the camber example, base 45 gives 45/90 * 10 - 5 = 0.0 degrees.
            get
            {
                return (((double)_baseValue - (double)_baseMin) /
                    ((double)_baseMax - (double)_baseMin)) * (_max - _min) + _min;
            }
            set
            {
                if (value < _min)
                    throw new Exception("The value " + value.ToString() +
                        " too small. Minimum is " + _min.ToString());

                if (value > _max)
                    throw new Exception("The value " + value.ToString() +
                        " too large. Maximum is " + _max.ToString());

                // Rounds to the nearest base step, so a value a hair under a step, as a round
                // trip through double or decimal gives, keeps that step.
                _baseValue = (UInt64)Math.Round
                    ((((value - _min) / (_max - _min)) *
                    ((double)_baseMax - (double)_baseMin)) +
                    (double)_baseMin);
            }
        }
    }
}
