/*
 * Holds a position taken from a Unity Touch, where FromTouch widens the touch's 2D position into a
 * Vector3 with zero z.
 */
using UnityEngine;

namespace BitBenderGames
{
    public class WrappedTouch
	{
        public Vector3 Position { get; set; }

        public static WrappedTouch FromTouch(Touch touch)
        {
            WrappedTouch wrappedTouch = new WrappedTouch();
            wrappedTouch.Position = touch.position;

            return wrappedTouch;
        }
    }
}
