/*
 * Drives a cache-clearing page. Awake wires both back buttons and the clean button, then shows the
 * current cache size with the clean controls visible. Cleaning empties Unity's cache and replaces
 * those controls with a single back button. gofoward restores the state before cleaning, with a
 * fresh size.
 */
using UnityEngine;
using UnityEngine.UI;

using Beebyte.Obfuscator;

public class RemoveCache : MonoBehaviour {
    public Button cleanBtn;
    public GameObject txtobj1;
    public Text text1;


    public GameObject goback_btn_after_clean;

    public Button gobackbtn;
    public Button gobackbtn2;
    // Use this for initialization

    void Awake()
    {
        cleanBtn.gameObject.SetActive(true);
        txtobj1.SetActive(true);
        goback_btn_after_clean.SetActive(false);

        gobackbtn.onClick.AddListener(goback);
        gobackbtn2.onClick.AddListener(goback);
        cleanBtn.onClick.AddListener(cleanCache);

        setCleanState();

        
    }
	void Start () {
       
        
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    [SkipRename]
    void cleanCache()//清除cache 后 的切换
    {
        Caching.CleanCache();   //清除 Cache
        completeCleanCache();
    }

    void setCleanState()
    {
        float occupied = Caching.spaceOccupied;
        // Divides bytes by 1,000,000, giving decimal megabytes. For example, 2,500,000 bytes shows
        // as 2.50 with F2's two decimals, inside the colored tag.
        float mb = occupied / 1000000;
        text1.text = "瞄再买工具版本已经缓存了<color=#FF886D>" + mb.ToString("F2") + "</color>M";
        cleanBtn.gameObject.SetActive(true);
        txtobj1.SetActive(true);
        goback_btn_after_clean.SetActive(false);
    }

    
    
    /// <summary>
    /// Recomputes the size and resets the controls, so a page reopened after a clean shows the
    /// clean button again.
    /// </summary>
    [SkipRename]
    public void gofoward()
    {
        setCleanState();
        Debuger.Log("goforward!");

    }
    [SkipRename]
    public void goback()
    {
        UIManager.Instance.getInterfaceBack(gameObject);
        Debuger.Log("goback!!!");
    }

    /// <summary>
    /// Hides the size text and the clean button and shows the other back button. The size text is
    /// not refreshed here.
    /// </summary>
    void completeCleanCache()//完成缓存切换
    {
        cleanBtn.gameObject.SetActive(false);
        txtobj1.SetActive(false);
        goback_btn_after_clean.SetActive(true);
    }
}
