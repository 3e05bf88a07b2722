/*
 * Decides whether the user guides still need showing by comparing a version string stored in
 * PlayerPrefs with the app's local version code. When the stored value already matches, it removes
 * the four guide objects and this manager.
 */
using UnityEngine;
using PelteVio;

public class UserGuideManager : MonoBehaviour {

    public GameObject mainPageGuideOne;
    public GameObject mainPageGuideTwo;
    public GameObject arGuideOne;
    public GameObject arGuideTwo;

    string usedversion = "UsedVersion";

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 查找并判断是否已进监测过更新版本
    /// </summary>
    public bool checkUsedVersion()
    {
        // First run: stores the current version and returns false, so the guides stay.
        if (!PlayerPrefs.HasKey(usedversion))
        {
            PlayerPrefs.SetString(usedversion, StaticFunctionList.GetLocalVersionCode());
            return false;
        }
        else
        {
            // Same version as stored: the guides were already seen, so all four guide objects and
            // this GameObject are destroyed (Destroy takes effect at the end of the frame) and the
            // result is true.
            if (PlayerPrefs.GetString(usedversion) == StaticFunctionList.GetLocalVersionCode())
            {
                Destroy(mainPageGuideOne);
                Destroy(mainPageGuideTwo);
                Destroy(arGuideOne);
                Destroy(arGuideTwo);
                Destroy(gameObject);
                return true;
            }
            else
            {
                // A different stored version is overwritten with the current one and the result is
                // false, so the guides show again after an update.
                PlayerPrefs.SetString(usedversion, StaticFunctionList.GetLocalVersionCode());
                return false;
            }
        }
    }
}
