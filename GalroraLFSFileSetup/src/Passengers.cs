/*
 * Keeps a passenger type for each value of PassengerLocationEnum, all starting at None.
 * SetPassenger writes through the dictionary indexer, so it also adds a location the enum does not
 * define. Passenger throws KeyNotFoundException for a location that was never set.
 */
using System;
using System.Collections.Generic;

namespace Galrora.LFS.File.Setup
{
    public class Passengers
    {
        private Dictionary<PassengerLocationEnum, PassengerTypeEnum> _passengers =
            new Dictionary<PassengerLocationEnum, PassengerTypeEnum>();

        public Passengers()
        {
            PassengerLocationEnum location;

            foreach (int i in Enum.GetValues(typeof(PassengerLocationEnum)))
            {
                location = (PassengerLocationEnum)i;
                _passengers.Add(location, PassengerTypeEnum.None);
            }
        }

        public PassengerTypeEnum Passenger(PassengerLocationEnum location)
        {
            return _passengers[location];
        }

        public void SetPassenger(PassengerLocationEnum location, PassengerTypeEnum type)
        {
            _passengers[location] = type;
        }
    }
}
