/*
 * Header row under the banner with two buttons, wired in Start to push the brand-select and
 * area-classify screens forward through UIManager. Redraws do nothing, and a full refresh rebinds
 * middledata.
 */
using UnityEngine;
using UnityEngine.UI;  //导入UI模块
using EnhancedScrollerDemos.MultipleCellTypesDemo;
public class MiddleBtnBg : CellView {

    public MiddleBtnBgData middledata;
    public Button goto_brandSelsectUI_btn;
    public Button goto_areaclassifyUI_btn;
    void Start()
    {
        goto_brandSelsectUI_btn.onClick.AddListener(gotoBrandselectUI);
        goto_areaclassifyUI_btn.onClick.AddListener(gotoAreaClassifyUI);
    }

    public void gotoBrandselectUI()
    {
        Debuger.Log("gotoBrandselectUI!!!!");
        UIManager.Instance.SetInterfaceForward(MainUI.instance.Brand_select_UI, false);
    }

    public void gotoAreaClassifyUI()
    {
        UIManager.Instance.SetInterfaceForward(MainUI.instance.Area_classify_UI, false);
    }

    public override void RefreshCellView()
    {
    }

    /// <summary>
    /// middledata is never assigned here, so this rebinds whatever was set from outside.
    /// </summary>
    public override void RefreshAllDataCellView()
    {
        SetData(middledata);
    }

    public override void SetData(Data _data)
    {
        base.SetData(_data);
    }

}
