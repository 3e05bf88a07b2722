/*
 * Shows the about page with the app version and, when a newer version is flagged, a banner and a
 * button that opens the download address. The three static fields are the only link to whatever
 * detects updates. Start wires the buttons and sets the version text. Start and OnEnable both show
 * or hide the banner from those fields, so it is correct on first display and on every reopening.
 */
using UnityEngine;
using UnityEngine.UI;
using PelteVio;
using DG.Tweening;

using Beebyte.Obfuscator;

public class AboutUsUI : MonoBehaviour {

    public Button gobackBtn;
    public Text versionTxt;
    /// <summary>
    /// Static, so a value set here is seen by every instance the next time Start or OnEnable runs.
    /// </summary>
    public static bool m_bHaveNewUpdateVersion = false;  //是否有新版本
    public static string m_sNewVersionId = string.Empty;  //新版本VersionCode
    public static string m_sUpdateUrl = string.Empty;   //新版本下载地址

    [SerializeField]
    private GameObject m_pUpdateInfoPanel;      //提示有新版本信息的panel
    [SerializeField]
    private Text m_pUpdateInfoTxt;      //新版本信息Text
    [SerializeField]
    private Button m_pUpdateButton;     //下载新版本的Button

    // Use this for initialization
    void Start () {
        gobackBtn.onClick.AddListener(goback);
        versionTxt.text = StaticFunctionList.VersionCode + " 正式版";

        if (m_pUpdateButton != null)
            m_pUpdateButton.onClick.AddListener(OnClickUpdate);

        // Unlike the button, the info text and panel are not null-checked, so both must be
        // assigned in the Inspector.
        if (m_bHaveNewUpdateVersion)  //增加显示的提示新版本信息
        {
            m_pUpdateInfoTxt.text = string.Format("检测到新版本 V{0}", m_sNewVersionId);
            m_pUpdateInfoPanel.SetActive(true);
        }
        else
        {
            m_pUpdateInfoPanel.SetActive(false);
        }
	}

    /// <summary>
    /// Unity calls OnEnable before Start on first activation and again on every reactivation, so
    /// this check keeps the banner current when the page is reopened.
    /// </summary>
    private void OnEnable()  //当UI窗口打开的时候，那么刷新显示
    {
        if (m_bHaveNewUpdateVersion)  //增加显示的提示新版本信息
        {
            m_pUpdateInfoTxt.text = string.Format("检测到新版本 V{0}", m_sNewVersionId);
            m_pUpdateInfoPanel.SetActive(true);
        }
        else
        {
            m_pUpdateInfoPanel.SetActive(false);
        }
    }


    [SkipRename]
    public void goback()
    {
        UIManager.Instance.getInterfaceBack(gameObject);
        Debuger.Log("goback!!!");
    }

    private void OnClickUpdate()  //下载新版本
    {
        // Checks the flag again, so a press while no update is flagged does nothing. Otherwise it
        // opens the update address and then quits the app.
        if (m_bHaveNewUpdateVersion)
        {
            Application.OpenURL(m_sUpdateUrl);
            Application.Quit();
        }
    }
}
