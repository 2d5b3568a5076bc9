/*
 * Option sets for the camera's movement plane and for snapping angles.
 */
namespace BitBenderGames
{
    public enum CameraPlaneAxes
    {
        XY_2D_SIDESCROLL,
        XZ_TOP_DOWN
    }

    public enum SnapAngle
    {
        Straight_0_Degrees,
        Diagonal_45_Degrees,
    }
}
