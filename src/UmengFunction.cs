/*
 * Starts Umeng analytics with the key and channel set in the Inspector. isTestVersion turns SDK
 * logging on or off.
 */
using UnityEngine;

public class UmengFunction : MonoBehaviour {

    public string appKey;
    public string appChannel;
    public bool isTestVersion = true;  //打开关闭打印

	// Use this for initialization
	void Start () {
        Umeng.Analytics.StartWithAppKeyAndChannelId(appKey, appChannel);
        Umeng.Analytics.SetLogEnabled(isTestVersion);
	}
	
}
