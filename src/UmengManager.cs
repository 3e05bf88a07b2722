using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour 
{
	bool isPause =true;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.transform.gameObject);
		Analytics.onResume(Analytics.AppKey,Analytics.ChannelId);
	}
	/// <summary>
	/// Reports a pause or a resume as Unity tells it (it also calls this with false as the app starts).
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		isPause = pauseStatus;
		if (isPause)
		{
			Analytics.onPause();
		}
		else
		{
			Analytics.onResume(Analytics.AppKey,Analytics.ChannelId);
		}
	}
	void OnApplicationQuit()
	{
		Analytics.onKillProcess();
	}
}
