/*
 * Three drive layouts, FWD, AWD and RWD, numbered 0 to 2 by declaration order.
 */
namespace Galrora.LFS.File.Setup.Validation
{
    public enum DriveTypeEnum
    {
        FWD,
        AWD,
        RWD
    }
}
