// Stand-in for ApplicationChrome (the Android status bar control): keeps the status bar state and reports each change as a "[device] ..." line.
using UnityEngine;

public static class ApplicationChrome
{
    public enum States { Visible, Hidden }

    static States s_StatusBar = States.Visible;

    public static States statusBarState
    {
        get { return s_StatusBar; }
        set
        {
            if (s_StatusBar != value) Application.Device("Status bar " + value);
            s_StatusBar = value;
        }
    }
}
