/*
 * Runs the startup screen. On Start it either shows the welcome UI or starts a version check,
 * depending on whether the saved ShowWelcomeUIVersion matches the current VersionCode. The version
 * check waits for APIConnection to finish CheckUpdateVersion, then shows or hides the
 * network-error panel. refreshState guards the refresh button so only one retry runs at a time.
 * The main-menu button hides the error panel and re-enables the main UI. The refresh button's
 * DOTween animation is played forward and backward through OnRefreshEnter and OnRefreshExit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Galbevel.Manager;
using DG.Tweening;
using PelteVio;

public class Loading : MonoBehaviour
{
    //更新版本的加载界面

    public static Loading instance;
    public GameObject NetErrorUI;
    public Button ReFreshBtn;
    public Button MainUIbtn;
    private RefreshState refreshState = RefreshState.NotStart;
    public enum RefreshState {
        NotStart,
        Refreshing,
        ReRefreshing
    }
    private bool isLoadVersionData = false;
    private DOTweenAnimation mDOTweenAnimation;

    public GameObject m_ParentUI;
    public readonly string m_WelcomeUIStr = "Welcome_UI";

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Cached here, so OnRefreshEnter and OnRefreshExit depend on Start having run first.
        mDOTweenAnimation = ReFreshBtn.gameObject.GetComponent<DOTweenAnimation>();
        NetErrorUI.SetActive(false);
        // A missing key, or a key saved under a different VersionCode, shows the welcome UI, and
        // no version check starts from here in that case. Only a matching version goes straight to
        // the check.
        if (PlayerPrefs.HasKey("ShowWelcomeUIVersion"))
        {
            if (!PlayerPrefs.GetString("ShowWelcomeUIVersion").Equals(StaticFunctionList.VersionCode))
            {
                ShowWelcomeUI();
            }
            else
            {
                //加载版本
                StartCoroutine(LoadVersionNet());
            }
        }
        else
        {
            ShowWelcomeUI();
        }
        // Listeners are added, not replaced, so this must run once; a second call would make each
        // click fire twice.
        BtnAddListenr();
    }

    /// <summary>
    /// 显示欢迎界面
    /// </summary>
    void ShowWelcomeUI()
    {
        //检测是够需要显示新手引导
        GameObject WelcomeUI = PelteVio.GalbevelUIManager.Instance.LoadUI(m_WelcomeUIStr, UIManager.Instance.m_pVerticalCanvas.transform);
        if (WelcomeUI != null)
        {
            WelcomeUI.SetActive(true);
        }
    }

    public void BtnAddListenr()
    {
        ReFreshBtn.onClick.AddListener(OnFreshNetBtnFun);
        MainUIbtn.onClick.AddListener(delegate ()
        {
            NetErrorUI.SetActive(false);
            MainUI.instance.enableUI();
        });
    }

    public void LoadVersion()
    {
        StartCoroutine(LoadVersionNet());
    }

    private IEnumerator LoadVersionNet()
    {
        // Waits until the update-check coroutine has finished, so m_bIsNotConnectInternet below
        // reflects that check.
        yield return StartCoroutine(APIConnection.instance.CheckUpdateVersion() );

        if (APIConnection.instance.m_bIsNotConnectInternet)
        {
            Debuger.LogError("Load Version Net");
            NetErrorUI.SetActive(true);
            // Any open update dialog is removed while the error panel is shown.
            GalbevelUIManager.Instance.DestoryUI("update_dialog_UI");
            // Resetting Refreshing to NotStart lets the refresh button start another retry.
            if (refreshState == RefreshState.Refreshing)
            {
                refreshState = RefreshState.NotStart;
            }
        }
        else
        {
            NetErrorUI.SetActive(false);
            refreshState = RefreshState.NotStart;
        }
    }

    public void OnFreshNetBtnFun()
    {
        // Clicks while a retry is running are ignored; LoadVersionNet returns the state to
        // NotStart when it finishes.
        if (refreshState == RefreshState.NotStart)
        {
            refreshState = RefreshState.Refreshing;
            StartCoroutine(LoadVersionNet());

            FurnitureSuitController.instance.NetErrorRefresh();
        }
    }

    public void OnRefreshEnter()
    {
        mDOTweenAnimation.DOPlayForward();
    }
    public void OnRefreshExit()
    {
        mDOTweenAnimation.DOPlayBackwards();
    }
}
