/*
 * Drives the AR scan screen: enabling it turns on the AR and QR objects, switches camera focus to
 * auto and starts the barcode decoder's scan coroutine, and disabling it reverses those objects. A
 * static flag on ARInterface records whether the image target has been set up, which decides
 * between showing the camera mask and hiding the image target. The two marker transforms define
 * the on-screen scan box that other code reads as a Rect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelteVio;

public class ScanUiManger : BaseUI
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance, so other scripts can reach this screen
    /// without a reference.
    /// </summary>
    public static ScanUiManger instance;

    public RectTransform scan_Box;
    public Transform mark_Up;
    public Transform mark_Down;

    public GameObject scan_ui;
    public GameObject ar;
    public GameObject image_target;
    public GameObject qr_function;

    public Button go_back_btn;
    public GameObject CameraMask;
    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

        go_back_btn.onClick.AddListener(goback);
    }

    void OnEnable()
    {
        // OnEnable runs on every activation, so the camera setup and barcode scan restart each
        // time the screen is shown; the decoder scan is skipped if its instance does not exist
        // yet.
        StartCoroutine(enableScanCamera());

        if (BarCodeDecoder.instance != null)
        {
            StartCoroutine(BarCodeDecoder.instance.startScan());
        }
    }

    public override void enableUI()
    {
        StartCoroutine(enableScanCamera());
    }

    IEnumerator enableScanCamera()
    {
        Debuger.Log("Enable ScanCamera!!!######################");

        // First use shows the camera mask; later uses hide the image target instead. The flag is
        // then set, so only the first call takes the mask branch.
        if (!ARInterface.init_image_target_already)
        {
            Debuger.Log("come in");

            CameraMask.SetActive(true);
        }
        else
        {
            image_target.SetActive(false);
        }
        ARInterface.init_image_target_already = true;

        ar.SetActive(true);
        qr_function.SetActive(true);

        CameraFocus.changeAutoFocusStateToAuto();

        CameraMask.SetActive(false);

        // The single yield lets this run as a coroutine; all of the work above happens in the
        // frame it is started.
        yield return null;
    }

    void OnDisable()
    {
        disableUI();
    }

    public override void disableUI()
    {
        Debuger.Log("ScanUI disable UI!!!!!!!!!!!!!!!!!!!!!!");
        // Each reference is checked first, so this can run from OnDisable even when a field is
        // unassigned or its object is already destroyed.
        if (ar != null) { ar.SetActive(false); }
        if (image_target != null) { image_target.SetActive(true); }
        if (qr_function != null) { qr_function.SetActive(false); }
    }

    /// <summary>
    /// Hides the scan panel and QR function but leaves the AR object active, so the camera keeps
    /// running.
    /// </summary>
    public void disableUIkeepCamera()
    {
        scan_ui.SetActive(false);
        qr_function.SetActive(false);
    }

    public override void goBackToPreUI()
    {
        // Acts only when the previous screen was MainUI and it exists; in every other case nothing
        // changes.
        if (mPreUi == EnumUIType.MainUI && MainUI.instance != null)
        {
            MainUI.instance.enableUI();
            disableUI();
        }
    }

    public override EnumUIType GetUIType()
    {
        return PelteVio.EnumUIType.ScanUI;
    }
	public void goback()
	{

        if (MainUI.instance != null)
        {
            MainUI.instance.Main_menu_UI.SetActive(true);
            MainUI.instance.botton_btn_bg.SetActive(true);
            // Restores the main menu and bottom bar, hands Scan_UI back to UIManager and clears
            // the note banner before the AR objects are turned off.
            UIManager.Instance.getInterfaceBack(MainUI.instance.Scan_UI);

            MainUI.instance.setNoteNews(false, null);

            disableUI();
        }
	}
    #region 获取扫描框区域
    /// <summary>
    /// Builds the rect from mark_Down as its lower-left corner to mark_Up as its upper-right
    /// corner, in world positions. Example: Down at (100, 200) and Up at (600, 700) give Rect(100,
    /// 200, 500, 500). If the marks are placed the other way round, width and height come out
    /// negative.
    /// </summary>
    public Rect getScanRectPosition()
    {
        float xMin, yMin, width, height;
        Rect scan_Rect;

        xMin = mark_Down.position.x;
        yMin = mark_Down.position.y;
        width = mark_Up.position.x - xMin;
        height = mark_Up.position.y - yMin;

        scan_Rect = new Rect(xMin, yMin, width, height);
        Debuger.Log("###scan box rect is: " + scan_Rect);
        Debuger.Log("###Screen.width " + Screen.width);

        return scan_Rect;
    }

    /// <summary>
    /// Same rect as getScanRectPosition without the log output.
    /// </summary>
    public Rect ReturnRect()
    {
        float xMin, yMin, width, height;
        Rect scan_Rect;

        xMin = mark_Down.position.x;
        yMin = mark_Down.position.y;
        width = mark_Up.position.x - xMin;
        height = mark_Up.position.y - yMin;

        scan_Rect = new Rect(xMin, yMin, width, height);

        return scan_Rect;

    }
    #endregion
}
