/*
 * Shows one furniture suit's details. Init copies a sprite and six strings from FurnitureSuitPara
 * into the panel's image and text fields, some of them inherited from SuitDetail. The back button
 * asks UIManager to go back from MainUI's Welvora_Detail_UI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 家具套组详情界面，界面元素沿用SuitDetail
/// </summary>
public class WelvoRaDetail : SuitDetail
{
    public static WelvoRaDetail instance;

    public Text suitName;
    public Text suitDescribe;
    public Button back_Btn;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        back_Btn.onClick.AddListener(() =>
        {
            UIManager.Instance.getInterfaceBack(MainUI.instance.Welvora_Detail_UI);
        });
    }

    public void Init(FurnitureSuitPara _para, Image _icon)
    {
        // Only the sprite is taken from _icon; the Image itself is not kept.
        suitIcon.sprite = _icon.sprite;
        suitName.text = _para.productName;
        suitDescribe.text = _para.productDescribe;
        suitBrandname.text = _para.productSeller;
        suitAddress.text = _para.productAddress;
        suitPhone.text = _para.productPhone;
        suitMobile.text = _para.productMobile;
    }
}
