/*
 * Puts the Vuforia camera into continuous autofocus when the component starts. Two static switches
 * let any code move the shared camera device between continuous and trigger autofocus.
 */
using UnityEngine;
using Vuforia;

public class CameraFocus : MonoBehaviour
{
    private bool isInitFocusMode = false;
    private bool isAutoFocus = false;

    void Start()
    {
        // SetFocusMode reports whether the device accepted the mode, so isAutoFocus is false on
        // cameras that refuse continuous autofocus.
        isAutoFocus = CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    private void initForTriggerAuto()
    {
    }

    public static void changeAutoFocusStateToAuto()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    public static void changeAutoFocusStateToTrigger()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
    }
}
