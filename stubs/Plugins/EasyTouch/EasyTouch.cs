// Stand-in for the EasyTouch plugin: the static gesture events the app subscribes to and the Gesture they carry, raised by the player's `gesture EVENT PATH [DX DY]` command through EasyTouch.Raise.
// Event names Raise accepts:
//   one event, named as its field without "On_": TouchStart TouchDown TouchUp SimpleTap DoubleTap DragStart Drag DragEnd
//     SwipeEnd SwipeStart2Fingers Swipe2Fingers SwipeEnd2Fingers (the Gesture's deltaPosition is DX DY)
//   a whole gesture, in lower case (the finger moves by DX DY screen pixels in 5 steps):
//     tap       TouchStart, TouchUp, SimpleTap
//     doubletap TouchStart, TouchUp, TouchStart, TouchUp, DoubleTap
//     swipe     TouchStart, TouchDown x5, TouchUp, SwipeEnd (deltaPosition DX DY, swipe Left/Right/Up/Down)
//     drag      TouchStart, DragStart, (TouchDown, Drag) x5, TouchUp, DragEnd
//     swipe2    SwipeStart2Fingers, Swipe2Fingers x5, SwipeEnd2Fingers
// The target is the Gesture's pickedObject; a UI target (one with a RectTransform) is also its pickedUIElement and makes isOverGui true.
// The touch starts at the target's screen point (a UI object's position, else its projection by the main camera).
using System;
using UnityEngine;

public class Gesture
{
    public int fingerIndex;
    public Vector2 position;
    public Vector2 deltaPosition;
    public bool isOverGui;
    public GameObject pickedObject;
    public GameObject pickedUIElement;
    public EasyTouch.SwipeDirection swipe;
}

public class EasyTouch
{
    public enum SwipeDirection { None, Left, Right, Up, Down }

    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void DoubleTapHandler(Gesture gesture);
    public delegate void DragStartHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);
    public delegate void SwipeStart2FingersHandler(Gesture gesture);
    public delegate void Swipe2FingersHandler(Gesture gesture);
    public delegate void SwipeEnd2FingersHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;
    public static event SimpleTapHandler On_SimpleTap;
    public static event DoubleTapHandler On_DoubleTap;
    public static event DragStartHandler On_DragStart;
    public static event DragHandler On_Drag;
    public static event DragEndHandler On_DragEnd;
    public static event SwipeEndHandler On_SwipeEnd;
    public static event SwipeStart2FingersHandler On_SwipeStart2Fingers;
    public static event Swipe2FingersHandler On_Swipe2Fingers;
    public static event SwipeEnd2FingersHandler On_SwipeEnd2Fingers;

    const int Steps = 5;

    public static void Raise(string eventName, GameObject target, float dx, float dy)
    {
        Vector2 start = ScreenPoint(target), delta = new Vector2(dx, dy), step = delta / Steps;
        switch (eventName)
        {
            case "tap": Fire(target, start, Vector2.zero, "TouchStart", "TouchUp", "SimpleTap"); break;
            case "doubletap": Fire(target, start, Vector2.zero, "TouchStart", "TouchUp", "TouchStart", "TouchUp", "DoubleTap"); break;
            case "swipe":
                Fire(target, start, Vector2.zero, "TouchStart");
                for (int i = 1; i <= Steps; i++) Fire(target, start + step * i, step, "TouchDown");
                Fire(target, start + delta, Vector2.zero, "TouchUp");
                Fire(target, start + delta, delta, "SwipeEnd");
                break;
            case "drag":
                Fire(target, start, Vector2.zero, "TouchStart", "DragStart");
                for (int i = 1; i <= Steps; i++) Fire(target, start + step * i, step, "TouchDown", "Drag");
                Fire(target, start + delta, Vector2.zero, "TouchUp");
                Fire(target, start + delta, delta, "DragEnd");
                break;
            case "swipe2":
                Fire(target, start, Vector2.zero, "SwipeStart2Fingers");
                for (int i = 1; i <= Steps; i++) Fire(target, start + step * i, step, "Swipe2Fingers");
                Fire(target, start + delta, delta, "SwipeEnd2Fingers");
                break;
            default: Fire(target, start, delta, eventName); break;
        }
    }

    static Vector2 ScreenPoint(GameObject target)
    {
        if (target == null) return new Vector2(Screen.width / 2f, Screen.height / 2f);
        if (target.transform is RectTransform) return target.transform.position;
        Camera cam = Camera.main;
        return cam != null ? (Vector2)cam.WorldToScreenPoint(target.transform.position) : new Vector2(Screen.width / 2f, Screen.height / 2f);
    }

    static void Fire(GameObject target, Vector2 position, Vector2 delta, params string[] events)
    {
        bool ui = target != null && target.transform is RectTransform;
        SwipeDirection dir = delta == Vector2.zero ? SwipeDirection.None : Mathf.Abs(delta.x) >= Mathf.Abs(delta.y)
            ? (delta.x < 0 ? SwipeDirection.Left : SwipeDirection.Right) : (delta.y < 0 ? SwipeDirection.Down : SwipeDirection.Up);
        foreach (string e in events)
        {
            var g = new Gesture { fingerIndex = 0, position = position, deltaPosition = delta, isOverGui = ui, pickedObject = target, pickedUIElement = ui ? target : null, swipe = dir };
            switch (e)
            {
                case "TouchStart": On_TouchStart?.Invoke(g); break;
                case "TouchDown": On_TouchDown?.Invoke(g); break;
                case "TouchUp": On_TouchUp?.Invoke(g); break;
                case "SimpleTap": On_SimpleTap?.Invoke(g); break;
                case "DoubleTap": On_DoubleTap?.Invoke(g); break;
                case "DragStart": On_DragStart?.Invoke(g); break;
                case "Drag": On_Drag?.Invoke(g); break;
                case "DragEnd": On_DragEnd?.Invoke(g); break;
                case "SwipeEnd": On_SwipeEnd?.Invoke(g); break;
                case "SwipeStart2Fingers": On_SwipeStart2Fingers?.Invoke(g); break;
                case "Swipe2Fingers": On_Swipe2Fingers?.Invoke(g); break;
                case "SwipeEnd2Fingers": On_SwipeEnd2Fingers?.Invoke(g); break;
                default: throw new ArgumentException("unknown gesture event: " + e);
            }
        }
    }
}
