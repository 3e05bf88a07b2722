using UnityEngine;

/// <summary>
/// 后台加载线程，场景中没有时各界面自己加载
/// </summary>
public class Threads : MonoBehaviour {

    public static Threads Instance;

    private Coroutine hot_banner_thread;

    void Awake()
    {
        Instance = this;
    }

    //加载首页轮播图，重复调用时先停止上一次加载
    public void loadHotBanner(HotBannerViewScrollerControl _control)
    {
        if (hot_banner_thread != null)
        {
            StopCoroutine(hot_banner_thread);
        }
        hot_banner_thread = StartCoroutine(_control.LoadData(StaticFunctionList.GethomePageRoll_url()));
    }
}
