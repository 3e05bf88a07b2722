using UnityEngine;
using UnityEngine.UI;
using PelteVio;

/// <summary>
/// 分享App界面（ShareAppUI预制体），返回按钮关闭界面
/// </summary>
public class ShareAppUI : MonoBehaviour
{
    [SerializeField]
    private Button m_pBackBtn;      //返回Btn

    void Start()
    {
        m_pBackBtn.onClick.AddListener(OnClickBackBtn);
    }

    public void OnClickBackBtn()
    {
        GalbevelUIManager.Instance.DestoryUI("ShareAppUI");
    }
}
