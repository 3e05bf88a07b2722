/*
 * Runs the app's main menu through a single static instance. On Start it shows the menu and shows
 * the first-run mask once. It then picks a random tip, fills the weekday and date labels, hides
 * the sub-panels and wires the buttons. Update scrolls the tip text every frame. The goto methods
 * switch to the scan, favorites or measure screens through other managers' singletons when they
 * exist, and record the active screen in EscapeButtonManagement.currentUI. Code entry checks the
 * code's length before passing it to ProductInfoParse, and SetObjFalse shows a message panel for a
 * short time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class MainMenuUI : MonoBehaviour
{

    public static MainMenuUI instance;
    public bool is_output_log = true;
    public GameObject main_menu_ui;

    public GameObject Scan_UI;
    public GameObject Measure_UI;
    public GameObject Feedback_UI;

    public GameObject ModeDetailUI;
    public GameObject ForderUI;
    public GameObject HelpUI;

    public Button goto_favorite_btn;
    public Button goto_scanQR_btn;
    public Button goto_measure_btn;
    public Button goto_feedback_btn;

    public Text tip_text;
    public int tip_speed;
    /// <summary>
    /// The tip text scrolls from start_obj toward end_obj and jumps back to start_obj when it
    /// arrives.
    /// </summary>
    public Transform start_obj, end_obj;

    public GameObject NewPlayerMask;
    public Button mask_ok_btn;


    public Text Weekday;  //星期几
    public Text Monthday;  //几月 几日

    public InputField code_input;
    public GameObject Wrong_code_news;
    public Text Wrong_code_newsText;
    public Button code_ok_Btn;
    public Button Code_Help_btn;
    public Button Help_Back_btn;

    public GameObject ar;
    public GameObject welvoRaDetailUi;


    void Awake()
    {
        instance = this;
        // This runs in Awake so that the log switch is set before any Start method writes a log.
        Debuger.EnableLog = is_output_log;
    }

    // Use this for initialization
    void Start()
    {
        main_menu_ui.SetActive(true);
        EscapeButtonManagement.currentUI = UIStateEnum.MainUI;
        if(EscapeButtonManagement.currentUI == UIStateEnum.MainUI)
        {
            ApplicationChrome.statusBarState = ApplicationChrome.States.Visible;
        }
        
        Wrong_code_news.SetActive(false);
        tip_text.transform.localPosition = new Vector3(0, 0, 0);
        // The key is absent only on the first launch. Saving it here means the new-player mask
        // appears once and stays hidden on later launches.
        if (!(PlayerPrefs.HasKey("firstopen_mask")))
        {
            PlayerPrefs.SetString("firstopen_mask", "newplayer_mask");

            NewPlayerMask.SetActive(true);
        }
        else  NewPlayerMask.SetActive(false);
        
        // Random.Range with int arguments excludes the upper bound, so the result is 0 to 19,
        // matching the 20 tips in ShowTipNew.
        if (main_menu_ui.activeSelf == true) { ShowTipNew(UnityEngine.Random.Range(0, 20), tip_text); }
      

        ProductInfoParse.onParseError += onParseProductDataError;

        // This is called once from Start. Calling it again would add each listener a second time,
        // so one click would run it twice.
        BtnListenerManager();
      
        ShowDataTime();
        Measure_UI.SetActive(false);
        ModeDetailUI.SetActive(false);
        ForderUI.SetActive(false);
        HelpUI.SetActive(false);
    }

    public  void BtnListenerManager()
    {
        goto_favorite_btn.onClick.AddListener(gotoFavortieUI);
        goto_scanQR_btn.onClick.AddListener(gotoQRScanUI);
        goto_measure_btn.onClick.AddListener(gotoMeasureUI);
        goto_feedback_btn.onClick.AddListener(() =>
        {
            EscapeButtonManagement.currentUI = UIStateEnum.FeedbackUI;
            ShowTipNew(UnityEngine.Random.Range(0, 20), tip_text);

        });
        mask_ok_btn.onClick.AddListener(() => { NewPlayerMask.SetActive(false); });
        Code_Help_btn.onClick.AddListener(() =>
        {
            HelpUI.SetActive(true);
        });
        code_ok_Btn.onClick.AddListener(gotoCodeIdentifyUI);
        Help_Back_btn.onClick.AddListener(BacktoMainUI);
    }

    public void enableUI()
    {

        main_menu_ui.SetActive(true);
        EscapeButtonManagement.currentUI = UIStateEnum.MainUI;
        ShowTipNew(UnityEngine.Random.Range(0, 20), tip_text);
    }
    public void disableUI()
    {
        main_menu_ui.SetActive(false);
    }

    public void gotoQRScanUI()
    {
 
        // If the scan manager does not exist, nothing changes and the menu stays visible.
        if (ScanUiManger.instance != null)
        {
            disableUI();
            ScanUiManger.instance.enableUI();
            EscapeButtonManagement.currentUI = UIStateEnum.ScanUI;
        }
    }

    public void gotoFavortieUI()
    {

        // The screen state changes only when both singletons exist; the scan UI is hidden in
        // either case.
        if (ProductFavoriteUI.instance != null && EscapeButtonManagement.instance != null)
        {
            
            EscapeButtonManagement.currentUI = UIStateEnum.ProductListUI;
        }

        if (ScanUiManger.instance != null)
        {
            ScanUiManger.instance.disableUI();
        }
    }
    public void gotoMeasureUI()
    {
        if (ARUI.instance != null)
        {
            ARUI.instance.gotoMeasure();
            EscapeButtonManagement.currentUI = UIStateEnum.MeasureUI;
        }
    }
    public void BacktoMainUI()
    {
        enableUI();
        HelpUI.SetActive(false);
    }

    public void gotoCodeIdentifyUI()
    {
        string code = code_input.text;
        // Only codes of exactly 10 characters go on to parsing. Any other length clears the field
        // and shows the error panel for SetObjFalse's default of one second.
        if(string.IsNullOrEmpty(code) ||code.Length!=10)
        {
            code_input.text = string.Empty;
            StartCoroutine(SetObjFalse(Wrong_code_news, Wrong_code_newsText, "请输入正确的识别码"));
            return;
        }
        
        if(ProductInfoParse.instance != null)
        {
            ProductInfoParse.instance.ProductInfoParseFromCode(code);
        }
        code_input.text = string.Empty;
    }


    public void confirmAddToFavorite()
    {
        Debuger.Log("Start coroutine confirm addtofavorite");
        StartCoroutine(SetObjFalse(Wrong_code_news, Wrong_code_newsText, "已收藏成功！"));
    }

    void onParseProductDataError() {
        if (EscapeButtonManagement.currentUI == UIStateEnum.MainUI) {
        }
    }

    void ShowDataTime()
    {
        // DayOfWeek names are English whatever the device culture, so the switch maps each of the
        // seven days to its Chinese numeral character.
        switch (DateTime.Now.DayOfWeek.ToString())
        {
            case "Monday": Weekday.text = "一"; break;
            case "Tuesday": Weekday.text = "二"; break;
            case "Wednesday": Weekday.text = "三"; break;
            case "Thursday": Weekday.text = "四"; break;
            case "Friday": Weekday.text = "五"; break;
            case "Saturday": Weekday.text = "六"; break;
            case "Sunday": Weekday.text = "日"; break;
            default: break;
        }
        // For example, month 3 and day 5 become 3月5日, with no zero padding.
        Monthday.text =System.DateTime.Now.Month+ "月"+ System.DateTime.Now.Day + "日";
    }
    void Trans_Tiplable()
    {
        Vector3 p2 = end_obj.localPosition;
        // Each call moves the text at most 0.1 × tip_speed local units, and Update calls it once
        // per frame. With tip_speed 10 that is 1 unit per frame, not per second.
        tip_text.transform.localPosition = Vector3.MoveTowards(tip_text.transform.localPosition, p2, .1F * tip_speed);

        // Exact equality works here because MoveTowards returns the target itself once the target
        // is within reach.
        if (tip_text.transform.localPosition == p2) tip_text.transform.localPosition = start_obj.localPosition;
    }

    IEnumerator closeCamera()
    {
        // After 15 seconds, the scan UI is hidden only if the menu or the scan screen is still the
        // current screen.
        yield return new WaitForSeconds(15);
        if (EscapeButtonManagement.instance != null)
        {
            if (EscapeButtonManagement.currentUI == UIStateEnum.MainUI || EscapeButtonManagement.currentUI == UIStateEnum.ScanUI)
            {
                if (ScanUiManger.instance != null)
                {
                    ScanUiManger.instance.disableUI();
                }
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        Trans_Tiplable();

    }

    public void ShowTipNew(int i, Text text)
    {
        string[] mtip = new string[] {"家具长期放置在凹凸不平的地方会变形哦~", "皮革表面的污渍用浸湿中性肥皂水的软布擦擦看吧~",
                "不要让小朋友靠近家具的玻璃和掩门玩耍，更不能攀爬家具哦！","家具不喜欢生活在高温、高湿或极冷的环境里哟！" ,
                "固体蜡和喷雾蜡都是不错的选择，但两者千万不能一起用呀！","讨厌老鼠啃柜子？放点花椒试试吧！",
                "热汤热菜配合隔热垫，不然餐桌“脸”会吓白的哟！","沙发布套用水洗？用机洗？错，干洗才是王道~",
                "沙发与暖气片，即使是亲密距离，也不宜少于半米哦~","皮面沙发的皮革也是需要“呼吸”的，多多通风透气呀~",
                "木质家具表面污渍是使劲猛擦？还是用温茶水轻擦呢？","装修气味大？绿萝吊兰齐上阵！",
                "用黄瓜皮或香皂擦浴室的镜子可以防水雾哦~","一听可乐倒马桶，一小时后刷几下，冲完马桶亮晶晶~",
                "白面包片可以轻松将所有碎玻璃渣吸附起来！","定期用热水烫床单、被罩和枕巾是消灭螨虫的好办法~",
                "你知道吗？长沙发与茶几之间的最佳距离是30cm","儿童床要避免棱角，要采用圆弧收边，避免宝贝磕伤",
                "板材不会选？E0级板材比E1级板材更环保~","在房间内洒水的时候，不要直接对着家具喷洒哟~" };
        // i must be 0 to 19; any other value throws IndexOutOfRangeException.
        text.text = mtip[i].ToString();
    }


    public void setObjFalseThread()
    {
    }
    /// <summary>
    /// Shows obj with str for _time seconds and then hides it. Overlapping calls share the same
    /// panel, so the first call to finish hides it even while a later message still has time left.
    /// </summary>
    public IEnumerator SetObjFalse(GameObject obj,Text text, string str,float _time = 1f)
    {
        text.text = str;
        obj.SetActive(true);
        yield return new WaitForSeconds(_time);
        obj.SetActive(false);
    }
    /// <summary>
    /// Sets the panel's text and visibility directly, with no timer, so it stays as set until
    /// something changes it.
    /// </summary>
    public void setNoteNews(bool _isvisible, string str = null)
    {
        Wrong_code_newsText.text = str;
        Wrong_code_news.SetActive(_isvisible);
    }
}
