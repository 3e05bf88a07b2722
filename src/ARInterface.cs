/*
 * Drives the landscape AR and measuring screen. It switches controls by a static mode flag that
 * ARUI sets before showing this canvas, shows first-run hint masks once each, wires the button
 * listeners, and turns three keypad-filled size fields into a virtual furniture size. Going back
 * hands off to ARUI.gotoAR(false) and clears the list selection and the selected data. The camera
 * button opens the share UI and starts a screenshot save; when ScreenshotManager reports the save
 * finished, the newest matching file becomes PhotoPath. Other classes reach the live instance
 * through the static instance field set in Awake.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class ARInterface : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened ARInterface wins; static callers check it for
    /// null before use.
    /// </summary>
    public static ARInterface instance;
    /// <summary>
    /// Written by ARUI.gotoMeasure and ARUI.gotoAR(true) before the horizontal canvas is turned on,
    /// so OnEnable sees the new mode; it also decides which controller handles the measure button.
    /// </summary>
    public static ViewARorMeasureEnum currentViewARorMeasure;

    public Button back_btn;
    public Button measure_btn;
    public Button set_size_btn;
    public Button Camera_btn;
    public GameObject size_box_object;
    public Button exit_btn;

    //Set Product Size
    public Button set_size_confirm_btn;
    public Button input_length_Btn, input_wight_Btn, input_height_Btn;
    public Text input_length_text;
    public Text input_wight_text;
    public Text input_height_text;
    /// <summary>
    /// Points at whichever of the three size Texts was last tapped in OnButtonClick; until a tap it
    /// keeps its Inspector value.
    /// </summary>
    public Text input;

    public GameObject measure_info_interface;

    public Button New_size_mask;
    public Button New_model_mask;

    //键盘按键数字
    public GameObject NumKeyboard;
    public Button NumKey_Surebtn;

    /// <summary>
    /// Full path of the newest saved screenshot, filled by ScreenshotSaved after each save
    /// finishes.
    /// </summary>
    public static string PhotoPath;
    public static string productSharePhoto;

    public GameObject left_funiture_icons;
    public GameObject left_Picture_funiture_icons;

    //引导
    public GameObject Model_foucus_Mask;
    public GameObject First_tips_mask;
    public Button Sure_btn;

    //错误提示
    public GameObject Wrong_code_news;
    public Text Wrong_code_newsText;

    /// <summary>
    /// Read by ARUI.trans2HorizontalCanvas: while false, that transition clears the screen to black
    /// and waits 0.1 s before showing the image target.
    /// </summary>
    public static bool init_image_target_already = false;

    private void Awake()
    {
        instance = this;
    }

    //---------------------------------------------------------------------------------
    private void OnEnable()
    {
        // Measure mode shows the set-size button and hides the furniture icon strip, and ViewAR
        // does the reverse; any other value leaves both as they were.
        if (currentViewARorMeasure == ViewARorMeasureEnum.Measure)
        {
            set_size_btn.gameObject.SetActive(true);
            left_funiture_icons.SetActive(false);
        }
        else if (currentViewARorMeasure == ViewARorMeasureEnum.ViewAR)
        {
            set_size_btn.gameObject.SetActive(false);
            left_funiture_icons.SetActive(true);
        }

        // Each time the screen is enabled, a leftover error note and any share-image UI from the
        // last screenshot are removed.
        Wrong_code_news.SetActive(false);

        PelteVio.GalbevelUIManager.Instance.DestoryUI("ShareImageUI");
    }

    //---------------------------------------------------------------------------------
    // Use this for initialization
    void Start()
    {
        // PlayerPrefs keys act as once-only flags: on the first launch the tips mask shows instead
        // of the model focus mask and the key is recorded, so later launches go straight to the
        // focus mask.
        if (!PlayerPrefs.HasKey("First_Horizonial_tips"))
        {
            First_tips_mask.SetActive(true);
            Model_foucus_Mask.SetActive(false);
            PlayerPrefs.SetString("First_Horizonial_tips", "First_Horizonialtips");
        }
        else
        {
            First_tips_mask.SetActive(false);
            Model_foucus_Mask.SetActive(true);
        }

        // The key is written only when the mask is actually shown, so the hint waits for the first
        // start on which the size box is active. Unity runs OnEnable before Start, so the icon
        // strip's active state checked below already reflects the mode, and the model hint appears
        // only in ViewAR.
        if (!PlayerPrefs.HasKey("first_Setsize_mask") && size_box_object.activeSelf)
        {
            PlayerPrefs.SetString("first_Setsize_mask", "newsize_mask");
            New_size_mask.gameObject.SetActive(true);
        }
        else
        {
            New_size_mask.gameObject.SetActive(false);
        }

        if (!PlayerPrefs.HasKey("first_Leftbox_mask") && left_funiture_icons.activeSelf)
        {
            PlayerPrefs.SetString("first_Leftbox_mask", "newleft_mask");
            New_model_mask.gameObject.SetActive(true);
        }
        else
        {
            New_model_mask.gameObject.SetActive(false);
        }

        // Listeners are added in Start rather than OnEnable, so they are registered once per
        // component even though the object is toggled repeatedly.
        BtnListenerManger();

        init();
    }

    //---------------------------------------------------------------------------------
    private void init()
    {
        gameObject.SetActive(true);

        // The keypad starts hidden when one is assigned, and the three size fields start empty.
        if (NumKeyboard != null)
        {
            NumKeyboard.SetActive(false);
        }

        SetInputTextNull();
    }

    //---------------------------------------------------------------------------------
    private void BtnListenerManger()
    {
        //引导
        Sure_btn.onClick.AddListener(delegate
        {
            // Confirming the first tips swaps them for the model focus mask, which is what later
            // launches show directly.
            First_tips_mask.SetActive(false); Model_foucus_Mask.SetActive(true);
        });
        back_btn.onClick.AddListener(goback);

        measure_btn.onClick.AddListener(showSelecetdObjectMeasureResult);
        exit_btn.onClick.AddListener(disable_size_box);
        set_size_btn.onClick.AddListener(enable_size_box);
        Camera_btn.onClick.AddListener(delegate { CameraSave(); });

        set_size_confirm_btn.onClick.AddListener(setModelSize);

        New_size_mask.onClick.AddListener(delegate { New_size_mask.gameObject.SetActive(false); });
        New_model_mask.onClick.AddListener(delegate { New_model_mask.gameObject.SetActive(false); });

        // Closing the keypad also clears the highlighted size button by passing null to
        // InputBoxSizeUI.
        NumKey_Surebtn.onClick.AddListener(delegate { NumKeyboard.SetActive(false); size_box_object.GetComponent<Galbevel.UI.InputBoxSizeUI>().SetSelectedButton(null); });

        // The size buttons use EventTriggerListener.onClick assigned with =, and all three go to
        // OnButtonClick, which tells them apart by GameObject.
        EventTriggerListener.Get(input_length_Btn.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(input_wight_Btn.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(input_height_Btn.gameObject).onClick = OnButtonClick;

        // This subscribes to a static event, so ScreenshotSaved runs after any ScreenshotManager
        // save completes, not only those started by CameraSave.
        ScreenshotManager.ScreenshotFinishedSaving += ScreenshotSaved;
    }

    //---------------------------------------------------------------------------------
    private void SetInputTextNull()
    {
        input_length_text.text = string.Empty;
        input_wight_text.text = string.Empty;
        input_height_text.text = string.Empty;
    }

    //---------------------------------------------------------------------------------
    private void SetTextNull(Text _text)
    {
        _text.text = string.Empty;
    }

    //---------------------------------------------------------------------------------
    public void goback()
    {
        // Starts ARUI's vertical transition, hides the measure result and overlay, and then resets
        // the list selection and the selected product and picture data whether or not ARUI exists.
        if (ARUI.instance != null)
        {
            ARUI.instance.gotoAR(false);
            if (FurnitureController5.instance != null && FurnitureController5.instance.mModelInfo5 != null)
            {
                FurnitureController5.instance.mModelInfo5.showMeasureResult(false);
            }

            measure_info_interface.SetActive(false);
        }

        if (MultipleCellTypesDemo.Instance != null)
        {
            MultipleCellTypesDemo.Instance.setAllSelectedOrNot(true);
            MultipleCellTypesDemo.Instance.cancelSelectedAllState();
        }

        SelectedCellManager.resetSelectedPictureData();
        SelectedCellManager.resetSelectedProductData();
    }

    //---------------------------------------------------------------------------------
    public void gobackAndAddNewFurniture()
    {
        // Unlike goback, this leaves the measure result, the list selection and the selected data
        // untouched.
        Debuger.Log("ARInterface.gobackandaddnewfurniture!");
        if (ARUI.instance != null)
        {
            ARUI.instance.gotoAR(false);

            measure_info_interface.SetActive(false);
        }
        else
        {
            Debuger.Log("ARInterface.gobackandaddnewfurniture : ARUI.instance is null!");
        }
    }

    //---------------------------------------------------------------------------------
    private void changeMeasureState()
    {
        // Acts only when both the controller and its current model info exist; otherwise nothing
        // happens.
        if (FurnitureController5.instance != null && FurnitureController5.instance.mModelInfo5 != null)
        {
            FurnitureController5.instance.mModelInfo5.showMeasureResult(true);
        }
    }

    //---------------------------------------------------------------------------------
    private void CameraSave()
    {
        // The share UI is parented to the horizontal canvas and shown before the screenshot
        // coroutine starts; the size box is hidden right after the coroutine starts.
        GameObject shareImageUI = PelteVio.GalbevelUIManager.Instance.LoadUI("ShareImageUI", UIManager.Instance.m_pHorizontalCanvas.transform);
        shareImageUI.SetActive(true);

        StartCoroutine(ScreenshotManager.Save("RalvoVik", "Galbevel"));
        size_box_object.SetActive(false);
    }

    //---------------------------------------------------------------------------------
    private void ScreenshotSaved()
    {
        //分享用的照片：相册中最新保存的截图
        FileInfo[] photos = new DirectoryInfo(Path.Combine(Application.persistentDataPath, "Galbevel")).GetFiles("RalvoVik*");
        // Scans the folder under persistentDataPath that CameraSave names in Save, keeping files
        // whose names start with the same prefix. OrderBy on UTC write time followed by Last picks
        // the newest. If no file matches, Last throws InvalidOperationException.
        PhotoPath = photos.OrderBy(f => f.LastWriteTimeUtc).Last().FullName;
    }

    //---------------------------------------------------------------------------------
    //-------------虚拟商品的输入尺寸----------------
    public void setModelSize()
    {
        // Each field must parse as an int from 1 to 999. Convert.ToInt32 throws on empty or
        // non-numeric text and on values beyond int range, which sends control to the catch and
        // clears all three fields. Example: length 120, width 60, height 0 shows the note and
        // empties only height, while length "12a" empties all three.
        try
        {
            int length = Convert.ToInt32(input_length_text.text);
            int width = Convert.ToInt32(input_wight_text.text);
            int height = Convert.ToInt32(input_height_text.text);

            //输入有错误
            if (length > 999 || length < 1 || width > 999 || width < 1 || height > 999 || height < 1
                || string.IsNullOrEmpty(input_length_text.text) || string.IsNullOrEmpty(input_wight_text.text) || string.IsNullOrEmpty(input_height_text.text))
            {
                //在ARInterface中显示错误提示
                string txt = "请输入1-999的数字";
                Debuger.Log("Plz Input Correct Number!");
                StartCoroutine(MainUI.instance.SetObjFalse(Wrong_code_news, Wrong_code_newsText, txt, 1f));
                // Only the out-of-range fields are cleared, so valid entries stay in place.
                if (length > 999 || length < 1)
                {
                    SetTextNull(input_length_text);
                }

                if (width > 999 || width < 1)
                {
                    SetTextNull(input_wight_text);
                }

                if (height > 999 || height < 1)
                {
                    SetTextNull(input_height_text);
                }

                return;
            }

            //输入都正确
            if (ModelManager5.instance != null)
            {
                // Arguments go in width, height, length order, which differs from the field order.
                ModelManager5.instance.displayVirtualFurniture(width, height, length);
            }

            // Hides the size box and keypad, then clears the fields so the next open starts empty.
            disable_size_box();

            //清空内容
            SetInputTextNull();
        }
        catch
        {
            //在ARInterface中显示错误提示
            string txt = "请输入1-999的数字";
            StartCoroutine(MainUI.instance.SetObjFalse(Wrong_code_news, Wrong_code_newsText, txt, 1f));
            SetInputTextNull();
        }
    }

    //---------------------------------------------------------------------------------
    public static void staticSetNoteNewsForSeconds(string txt, float _times = 1f)
    {
        // Static entry point for other classes; when no ARInterface has awakened, the message is
        // dropped.
        if (instance != null)
        {
            instance.setNoteNewsForSeconds(txt, _times);
        }
    }

    public void setNoteNewsForSeconds(string _txt, float _time)
    {
        // Passes the note object, its Text, the message and the duration to MainUI.SetObjFalse as
        // a coroutine on this component, which Unity stops if this object is deactivated.
        StartCoroutine(MainUI.instance.SetObjFalse(Wrong_code_news, Wrong_code_newsText, _txt, _time));
    }

    //---------------------------------------------------------------------------------
    //-------------Enable and disable Set Size Button of the ARInterface------------------
    public void enableSetSize(bool state = true)
    {
        // Used by ARUI transitions: true for measure mode, and false for AR view and for the
        // return to portrait.
        size_box_object.SetActive(state);
    }

    private void enable_size_box()
    {
        size_box_object.SetActive(true);
    }

    private void disable_size_box()
    {
        // Unlike enableSetSize(false), this also hides the keypad.
        size_box_object.SetActive(false);
        NumKeyboard.SetActive(false);
    }

    //---------------------------------------------------------------------------------
    //-------------Judge which text in Size Box------------------
    void OnButtonClick(UnityEngine.GameObject go)
    {
        // Opens the keypad through the static instance, then stores the tapped field's Text in
        // input and highlights its button. A GameObject matching none of the three buttons only
        // opens the keypad.
        instance.NumKeyboard.SetActive(true);
        if (go == input_length_Btn.gameObject)
        {
            input = input_length_text;
            size_box_object.GetComponent<Galbevel.UI.InputBoxSizeUI>().SetSelectedButton(input_length_Btn);
        }
        else if (go == input_wight_Btn.gameObject)
        {
            input = input_wight_text;
            size_box_object.GetComponent<Galbevel.UI.InputBoxSizeUI>().SetSelectedButton(input_wight_Btn);
        }
        else if (go == input_height_Btn.gameObject)
        {
            input = input_height_text;
            size_box_object.GetComponent<Galbevel.UI.InputBoxSizeUI>().SetSelectedButton(input_height_Btn);
        }
    }

    //---------------------------------------------------------------------------------
    public void showSelecetdObjectMeasureResult()
    {
        // In ViewAR the model under ModelControl5 shows its measurements; otherwise the current
        // FurnitureController5 model info is switched to show its result.
        if (currentViewARorMeasure == ViewARorMeasureEnum.ViewAR)
        {
            if (ModelControl5.instance != null)
            {
                ModelControl5.instance.showMeasureResult();
            }
        }
        else
        {
            changeMeasureState();
        }
    }

}
