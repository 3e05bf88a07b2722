/*
 * Toggles a dropdown panel, obj, with the DOTweenAnimation on it, and opens a share page that
 * slides in from a button. Awake hides obj. Each press of this object's Button plays the tween
 * forward or backward. onFinishTween deactivates obj once a closing play ends. isOpen records
 * which direction ran last.
 */
using UnityEngine;
using Beebyte.Obfuscator;
using DG.Tweening;
using UnityEngine.UI;

using PelteVio;

public class ConfigDropDownList : MonoBehaviour {
    public GameObject obj;
    private Button btn;
    private DOTweenAnimation tween;
    private bool isOpen = false;

    [SerializeField]
    private Button m_pShareAppBtn;          //分享App功能的Btn
    private float m_fShareAppUITweenTime = 1.0f;    //打开分享APP页面动画时间

	// Use this for initialization

    void Awake()
    {
        obj.SetActive(false);
    }

	void Start () {

        btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(runTween);
        }

        if (m_pShareAppBtn != null)
        {
            m_pShareAppBtn.onClick.AddListener(OnClickShareAppBtn);
        }
    }


    [SkipRename]
    public void runTween()
    {
        Debuger.Log("runTween");

        // Looks up the DOTweenAnimation on the first press and caches it. If none is found, the
        // press only logs.
        if (tween == null)
        {
            tween = obj.GetComponent<DG.Tweening.DOTweenAnimation>();
        }

        if (tween == null)
        {
            Debuger.Log("tween is null!");
            return;
        }

        // The direction comes from obj's active state, not from isOpen. A visible panel plays
        // backwards. A hidden one is activated first so that the forward play can be seen.
        if (obj.activeSelf)
        {
            Debuger.Log("Doplaybackwards!");
            isOpen = false;
            tween.DOPlayBackwards();
        }
        else
        {
            Debuger.Log("DOPlayForward!");
            obj.SetActive(true);
            isOpen = true;
            MoveInHierarchyToTop();
            tween.DOPlayForward();
        }
    }


    //将物件移到最上方
    public void MoveInHierarchyToTop()
    {
        int temp = obj.transform.parent.GetSiblingIndex();
        Debuger.Log("SiblingIndex: "+temp);

        // Moves obj's parent, not obj itself, to the end of its siblings, so UGUI draws it above
        // them.
        obj.transform.parent.SetAsLastSibling();  //将obj的父节点放置为最后的兄弟节点，也就是显示在最上方
    }

    public void onFinishTween()
    {
        Debuger.Log("onFinishTween");
        // isOpen is false only after a backward play, so this hides obj when the closing tween
        // ends. After a forward play it does nothing.
        if(!isOpen)
        {
            isOpen = true;
            obj.SetActive(false);
        }
    }

    private void OnClickShareAppBtn()
    {
        GameObject ShareAppUI = GalbevelUIManager.Instance.LoadUI("ShareAppUI", UIManager.Instance.m_pVerticalCanvas.transform);
        if (ShareAppUI != null)
        {
            ShareAppUI.SetActive(true);
            // Tweens the loaded page to world x 0.5 over m_fShareAppUITweenTime seconds (1 by
            // default), with an OutQuart ease that slows near the end.
            ShareAppUI.transform.DOMoveX(0.5f, m_fShareAppUITweenTime, false).SetEase(Ease.OutQuart);   //动画效果 从左往右移动
        }
    }
}
