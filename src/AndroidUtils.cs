/*
 * Runs an Action on the Android UI thread by getting UnityPlayer.currentActivity and calling
 * runOnUiThread on it. The using blocks release both Java references once the runnable has been
 * posted.
 */
using System;
using UnityEngine;

/// <summary>
/// 切换到安卓的Ui线程
/// </summary>
class AndroidUtils
{
    public static void runOnAndroidUiThread(Action target)
    {
        using (AndroidJavaClass jcActiviy = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject joActivity = jcActiviy.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                joActivity.Call("runOnUiThread", new AndroidJavaRunnable(target));
            }
        }
    }
}
