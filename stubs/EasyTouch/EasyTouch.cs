// Stand-in for the touch and joystick plug-in (not the plug-in): its static events, raised by the
// host program in place of a finger on the screen.
using System;
using UnityEngine;

public class MovingJoystick
{
    public Vector2 joystickAxis;
    /// <summary>The angle from straight up, clockwise: 0 up, 90 right, ±180 down, -90 left.</summary>
    public float Axis2Angle(bool inDegree)
    {
        double a = Math.Atan2(joystickAxis.x, joystickAxis.y);
        return (float)(inDegree ? a * 180 / Math.PI : a);
    }
}

public static class EasyJoystick
{
    public delegate void JoystickHandler(MovingJoystick move);
    public static event JoystickHandler On_JoystickMove, On_JoystickMoveEnd, On_JoystickTouchUp;

    public static void Move(Vector2 axis) => On_JoystickMove?.Invoke(new MovingJoystick { joystickAxis = axis });
    public static void MoveEnd() => On_JoystickMoveEnd?.Invoke(new MovingJoystick());
    public static void TouchUp() => On_JoystickTouchUp?.Invoke(new MovingJoystick());
}

public class Gesture
{
    public GameObject pickObject;
}

public static class EasyTouch
{
    public delegate void TapHandler(Gesture gesture);
    public static event TapHandler On_SimpleTap;

    public static void SimpleTap(GameObject picked) => On_SimpleTap?.Invoke(new Gesture { pickObject = picked });
}
