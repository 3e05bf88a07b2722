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
	/// Reports alternate between pause and resume, assuming Unity calls this once per pause and
	/// once per resume.
	/// </summary>
	void OnApplicationPause()
	{
		if (isPause)
		{
			Analytics.onPause();
		}
		else
		{
			Analytics.onResume(Analytics.AppKey,Analytics.ChannelId);
		}
		isPause = !isPause;
	}
	void OnApplicationQuit()
	{
		Analytics.onKillProcess();
	}
}
