/*
 * Holds the settings for one end of the car: tyre type, toe-in and caster as scaled values, and a
 * left and a right wheel. Toe-in is stored as a base step from 0 to 18, mapped onto -0.9 to 0.9
 * degrees, so each step is 0.1 degrees. Caster maps steps 0 to 60 onto 0 to 6 degrees. While the
 * area is symmetrical, RightWheel returns the left wheel object itself.
 */
using System;

namespace Galrora.LFS.File.Setup
{
    public class GeometryArea
    {
        // Units, min and max values for the ToeIn and Caster scaled values
        private const string ToeInUnits = "Deg";
        private const byte ToeInBaseMin = 0;
        private const byte ToeInBaseMax = 18;
        private const double ToeInMin = -0.9;
        private const double ToeInMax = 0.9;

        private const string CasterUnits = "Deg";
        private const byte CasterBaseMin = 0;
        private const byte CasterBaseMax = 60;
        private const double CasterMin = 0;
        private const double CasterMax = 6;

        private GeometryAreaLocationEnum _location;
        private bool _isSymmetrical;
        private TyreTypeEnum _tyreType;
        private ScaledValue _toeIn =
            new ScaledValue(ToeInUnits, ToeInBaseMin, ToeInBaseMax, ToeInMin, ToeInMax);
        private ScaledValue _caster =
            new ScaledValue(CasterUnits, CasterBaseMin, CasterBaseMax, CasterMin, CasterMax);
        private Wheel _leftWheel = new Wheel(WheelLocationEnum.Left);
        private Wheel _rightWheel = new Wheel(WheelLocationEnum.Right);

        public GeometryArea(GeometryAreaLocationEnum location)
        {
            _location = location;
        }

        public GeometryAreaLocationEnum Location
        {
            get { return _location; }
        }

        public bool IsSymmetrical
        {
            get { return _isSymmetrical; }
            set
            {
                if (_isSymmetrical != value)
                {
                    // Turning symmetry on replaces the right wheel with a copy of the left. If
                    // symmetry is later turned off, the right side starts from the left's values
                    // at that moment, not from what it held before. Turning symmetry off changes
                    // nothing else.
                    if (value)
                        _rightWheel = new Wheel(WheelLocationEnum.Right, _leftWheel);
                }
                _isSymmetrical = value;
            }
        }

        public TyreTypeEnum TyreType
        {
            get { return _tyreType; }
            set { _tyreType = value; }
        }

        public ScaledValue ToeIn
        {
            get { return _toeIn; }
        }

        public ScaledValue Caster
        {
            get
            {
                // Rear is the only location refused here, so every other location can read caster.
                if (Location == GeometryAreaLocationEnum.Rear)
                    throw new Exception("Caster is not a valid setting for the rear of the car.");
                return _caster;
            }
        }

        public Wheel LeftWheel
        {
            get { return _leftWheel; }
        }

        public Wheel RightWheel
        {
            get { return IsSymmetrical ? _leftWheel : _rightWheel; }
        }
    }
}
