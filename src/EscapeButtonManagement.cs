/*
 * Handles the back key. Update turns each press of Escape into one call to escapeOperation, which
 * closes the topmost open thing and stops. It checks, in order, the share-app UI, the share-image
 * UI, the active AR screen, the product and picture detail views, and finally the UIManager stack.
 * An empty stack opens a quit confirmation whose confirm button calls Application.Quit. currentUI
 * is static state that ARUI writes during canvas transitions.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;


public class EscapeButtonManagement : MonoBehaviour {

    public static EscapeButtonManagement instance;

    //退出按钮
    public GameObject masksureEscapeUI;
    public Button Cancel;
    public Button SureEscape;

    /// <summary>
    /// Written by ARUI transitions; trans2VerticalCanvas reads it to choose between the product
    /// list and the main UI.
    /// </summary>
    public static UIStateEnum currentUI;

    // --------------------------------------
    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    // --------------------------------------
    void Start()
    {
        masksureEscapeUI.SetActive(false);
        Cancel.onClick.AddListener(delegate { masksureEscapeUI.SetActive(false); });
        SureEscape.onClick.AddListener(delegate { Application.Quit(); });
    }

    // Update is called once per frame
    // --------------------------------------
    public bool isKeyDown = false;
    /// <summary>
    /// GetKey is true on every frame the key is held, so isKeyDown latches after one call to keep a
    /// held Escape from repeating; it clears only on the frame GetKeyUp reports the release.
    /// </summary>
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape) && !isKeyDown)
        {
            escapeOperation();
            isKeyDown = true;
        }
        else if (Input.GetKeyUp(KeyCode.Escape) && isKeyDown)
            isKeyDown = false;
    }

    /// <summary>
    /// Receive escape button instructions when clicking 
    /// </summary>
    // --------------------------------------
    private void escapeOperation()
    {
        // Share overlays are checked first, so they close before the AR screen beneath them even
        // when that screen is active.
        GameObject temp = PelteVio.GalbevelUIManager.Instance.FindUIByName("ShareAppUI");
        if (temp != null && temp.activeSelf)
        {
            ShareAppUI sa = temp.GetComponent<ShareAppUI>();
            sa.OnClickBackBtn();
            return;
        }

        temp = PelteVio.GalbevelUIManager.Instance.FindUIByName("ShareImageUI");
        if (temp != null && temp.activeSelf)
        {
            PelteVio.GalbevelUIManager.Instance.DestoryUI("ShareImageUI");
            return;
        }

        Debuger.Log("escapeOperation in escapeButtonManagement!!!");

        // While the AR screen is active, Escape acts like its back button and the UI stack is left
        // alone.
        if (ARInterface.instance != null && ARInterface.instance.gameObject.activeSelf)
        {
            ARInterface.instance.goback();
            return;
        }

        // 如果详情界面开启的话，则将详情界面关闭，并结束函数
        if (ProductDetails.isHideDetailsUI())
        {
            return;
        }
        if (PictureDetails.isHideDetailsUI())
        {
            return;
        }

        // An empty UIManager stack opens the quit confirmation instead of popping.
        int temp_lenth = UIManager.Instance.GetListLenth();
        if (temp_lenth == 0)
        {
            masksureEscapeUI.SetActive(true);
            return;
        }
        else if (MainUI.instance.Horizontal_Measure_UI.activeSelf && ARInterface.instance.back_btn != null)
        {
            // When the horizontal measure UI is active, it is left through ARInterface.goback as
            // well.
            ARInterface.instance.goback();
            return;
        }
        else
        {
            //扫描界面返回按键判断
            if (UIManager.Instance.ui_list[temp_lenth - 1] == MainUI.instance.Scan_UI)
            {
                // Each branch runs cleanup for the screen on top of the stack; whatever that
                // screen is, the shared resets after the branches and the final pop still run.
                MainUI.instance.Main_menu_UI.SetActive(true);
                MainUI.instance.botton_btn_bg.SetActive(true);
                ScanUiManger.instance.disableUI();
            }
            //区域搜索商品列表返回按键判断
            else if (UIManager.Instance.ui_list[temp_lenth - 1] == MainUI.instance.Area_result_ProductUI)
            {
                if (AreaSearchControl.instance != null)
                {
                    AreaSearchControl.instance.AreaResultDisable();
                }
            }
            //店铺详情界面返回按键判断
            else if (UIManager.Instance.ui_list[temp_lenth - 1] == MainUI.instance.Store_Detail_UI)
            {
                if (StoreDestailControl.instance != null)
                {
                    StoreDestailControl.instance.goback(false);
                }
            }
            // 我的收藏界面返回按键判断
            else if (UIManager.Instance.ui_list[temp_lenth - 1] == MainUI.instance.Forder_UI)
            {
                if (ProductFavoriteUI.instance != null)
                {
                    if (SelectedCellManager.instance != null)
                    {
                        // Clears selected products and pictures, then refreshes the visible cells
                        // so they reflect the cleared selection.
                        SelectedCellManager.resetSelectedProductData();
                        SelectedCellManager.resetSelectedPictureData();
                    }
                    ProductFavoriteUI.instance.mScrollerMenu.scroller.RefreshActiveCellViews();
                }
            }

            // These resets run for every popped screen: the combo box, the error image and both
            // search controls.
            if (SelectedCellManager.instance != null)
            {
                SelectedCellManager.instance.HideComboBox();
            }

            if (MainUI.instance.wrong_code_image.activeSelf)
            {
                MainUI.instance.wrong_code_image.SetActive(false);
            }

            if (ProductSearchControl.instance != null)
            {
                ProductSearchControl.instance.Reset();
            }

            if (StoreSearchControl.instance != null)
            {
                StoreSearchControl.instance.Reset();
            }

            // The top entry is popped last, after its cleanup above.
            UIManager.Instance.getInterfaceBack(UIManager.Instance.ui_list[temp_lenth - 1]);
        }
    }
}
