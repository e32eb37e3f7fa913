/*
 * Axis sets movement may use: all three axes, or one plane.
 */
namespace DORLABEX.Movement
{
    public enum MovementConstraints
    {
        XYZ = 0,
        XZ, XY, YZ,
    }
};
