/*
 * Named numeric codes for the setup model's car types, tyres, differentials, gears, geometry and
 * suspension sides, passengers, roof and wheel sides; where a value is written out, that number is
 * what a cast to or from int gives.
 */
namespace Galrora.LFS.File.Setup
{
    public enum CarTypeEnum
    {
        XFGTi = 0,
        XRGT = 1,
        XRGTT = 2,
        RB4 = 3,
        FXO = 4,
        LX4 = 5,
        LX6 = 6,
        MRT = 7,
        UF1 = 8,
        RAC = 9,
        FZ5 = 10,
        UFR = 11,
        XFR = 12,
        FOX = 13,
        FO8 = 14,
        BF1 = 15,
        FXR = 16,
        XRR = 17,
        FZR = 18,
    }

    public enum TyreBrandEnum
    {
        CromoPlain = 0,
        Cromo = 1,
        Torro = 2,
        Michelin = 3,
        Evostar = 4
    }

    /// <summary>
    /// Open and Viscous share the values 0 and 2 with DiffTypeEnum, and no name has 1, so casting 1
    /// to this type yields an unnamed value.
    /// </summary>
    public enum CentralDiffTypeEnum
    {
        Open = 0,
        Viscous = 2,
    }

    public enum DiffLocationEnum
    {
        /// <summary>
        /// Without explicit values these members are 0, 1 and 2 in declaration order, so reordering
        /// them changes their numbers.
        /// </summary>
        Front,
        Centre,
        Rear
    }

    public enum DiffTypeEnum
    {
        Open = 0,
        Locked = 1,
        Viscous = 2,
        ClutchPack = 3
    }

    public enum GearRatioTypeEnum
    {
        Gear1 = 0,
        Gear2 = 1,
        Gear3 = 2,
        Gear4 = 3,
        Gear5 = 4,
        Gear6 = 5,
        Gear7 = 6,
        FinalDrive = 7
    }

    public enum GeometryAreaLocationEnum
    {
        Front,
        Rear
    }

    public enum PassengerLocationEnum
    {
        Front = 0,
        RearLeft = 2,
        RearCentre = 4,
        RearRight = 6
    }

    public enum PassengerTypeEnum
    {
        None = 0,
        Male = 1,
        Female = 2
    }

    public enum RoofPositionEnum
    {
        Up = 0,
        Down = 1
    }

    public enum SuspensionLocationEnum
    {
        Front,
        Rear
    }

    public enum TyreTypeEnum
    {
        R1 = 0,
        R2 = 1,
        R3 = 2,
        R4 = 3,
        Super = 4,
        Road = 5,
        Hybrid = 6,
        Knobbly = 7
    }

    public enum WheelLocationEnum
    {
        Left,
        Right
    }
}
