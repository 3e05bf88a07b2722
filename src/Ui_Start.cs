/*
 * Runs the start screen: a welcome page leads to a selection page whose background pages are
 * switched by EasyTouch swipes, and buttons open the favorites, scan and feedback panels. The
 * feedback form checks the email text against a pattern and posts it with the suggestion to a URL
 * taken from StaticFunctionList, then shows a fading status message. Touch handlers are added in
 * OnEnable and removed in OnDisable and OnDestroy. Start must run before any swipe, since it
 * caches the page count and URL used by later calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Text.RegularExpressions;

public class Ui_Start : MonoBehaviour
{
    public static Ui_Start instance;
    #region Feedbsck


    /// <summary>
    /// index is the page target moved by swipes; ShowSelectIndex copies it into selectIndex and
    /// shows that page.
    /// </summary>
    int selectIndex;
    int index;
    int goBg_Length;

    public GameObject[] goBg;
    public GameObject welcomeUi_Go;
    public GameObject selectUi_Go;

    /* 3 btns*/
    public Button immediateEnter_Btn;
    public Button floder_btn;
    public Image floder_image;
    public Button ruler_btn;
    public Image ruler_image;
    public Button scan_btn;
    public Image scan_image;
    public Image sendSuccess_Image;
    public Text sendSuccess_Image_Text;
    /// <summary>
    /// Colors captured in Start and restored after each status fade, so every message starts from
    /// the same look.
    /// </summary>
    Color originalImage;
    Color originalText;

    /*Feedback Btn*/
    public Button feedback_Btn_Pre;
    public Button feedback_Btn_Back;
    DOTweenAnimation Btn_Pre_Ani;
    DOTweenAnimation Btn_Back_Ani;

    public GameObject feedback_Box_goBg;
    /*SendMassage Func*/
    public Button submit_btn;
    public Text emai_Address;
    public Text information;
    bool emailIsTrue;
    #endregion

    public GameObject Favorites_Ui;
    public Button back_Favorites_btn;
    public GameObject modelDetails_Ui;
    public GameObject scan_Ui;
    public Button back_scan_Ui_btn;

    /*Page Without Feedback*/
    string url;

    private void OnEnable()
    {
        // instance is assigned on each enable, so it refers to the most recently enabled Ui_Start.
        instance = this;

        // Removing a newly built delegate in OnDisable still works, because delegates compare
        // equal when target and method match.
        EasyTouch.On_SwipeEnd += new EasyTouch.SwipeEndHandler(On_SwipeEnd);
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    void Start()
    {
        //Ctrst color text and image
        originalImage = sendSuccess_Image.color;
        originalText = sendSuccess_Image_Text.color;
        Btn_Pre_Ani = feedback_Btn_Pre.GetComponent<DOTweenAnimation>();
        Btn_Back_Ani = feedback_Btn_Back.GetComponent<DOTweenAnimation>();

        immediateEnter_Btn.onClick.AddListener(OnImmediateEnterClick);
        floder_btn.onClick.AddListener(OnFolderClick);
        scan_btn.onClick.AddListener(OnScanClick);
        back_scan_Ui_btn.onClick.AddListener(OnBackFromScanClick);

        feedback_Btn_Pre.onClick.AddListener(OnFeedbackClick);
        submit_btn.onClick.AddListener(SubmitFuction);

        goBg_Length = goBg.Length;
        url = StaticFunctionList.getFeedbackURL();
        ShowSelectIndex();
    }


    private void SubmitFuction()
    {
        Debuger.Log("2324");
        Regex reg = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");

        if (reg.IsMatch(emai_Address.text))
        {
            //邮箱正确,上传服务器
            Debuger.Log("邮箱正确");

            #region Upload syste information 
            StartCoroutine(UpLoad(emai_Address.text, information.text, "deviceidtest"));
            #endregion
        }
        else
        {
            Debuger.Log("邮箱错误");
            // An address that fails the pattern is only logged; no message is shown and nothing is
            // sent.
            return;
        }
    }

    IEnumerator UpLoad(string email, string suggestion, string _device_id = "deviceidtest")
    {

        // Both fields are encoded as UTF-8; passing a form to WWW makes it a POST, and the yield
        // waits until the request finishes.
        WWWForm form = new WWWForm();
        form.AddField("Email_Address", email, System.Text.Encoding.UTF8);
        form.AddField("Suggestion", suggestion, System.Text.Encoding.UTF8);

        WWW www = new WWW(url, form);

        yield return www;

        // A non-null error means the request failed and the status reads as failed; only on
        // success are the email and suggestion texts cleared.
        if (www.error != null)
        {
            Debuger.Log("提交错误");
            SendState("发送错误");
            email = null;
            suggestion = null;
        }
        else
        {
            Debuger.Log("提交正确");
            SendState("发送正确");
            emai_Address.text = null;
            information.text = null;
        }
    }

    /// <summary>
    /// Closes the feedback box and shows the status image with the given text. Both fade to full
    /// alpha over 2 seconds; when the text's fade completes, its color is restored and the image is
    /// hidden, ready for the next message.
    /// </summary>
    private void SendState(string state)
    {
        feedback_Box_goBg.SetActive(false);
        sendSuccess_Image.gameObject.SetActive(true);
        sendSuccess_Image_Text.text = state;
        sendSuccess_Image.DOFade(1f, 2f).OnComplete(() => sendSuccess_Image.color = originalImage);
        sendSuccess_Image_Text.DOFade(1f, 2f).OnComplete(() =>
        {
            sendSuccess_Image_Text.color = originalText;
            sendSuccess_Image.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Runs 0.5 seconds after OnFeedbackClick through a string-based Invoke, so renaming this
    /// method breaks that call.
    /// </summary>
    private void Feedback_Btnback()
    {
        Btn_Back_Ani.DOPlayBackwards();
        Btn_Pre_Ani.DOPlayForward();
    }

    #region Event
    private void OnDisable()
    {
        EasyTouch.On_SwipeEnd -= new EasyTouch.SwipeEndHandler(On_SwipeEnd);
        EasyTouch.On_TouchStart -= On_TouchStart;
    }
    private void OnDestroy()
    {
        EasyTouch.On_SwipeEnd -= new EasyTouch.SwipeEndHandler(On_SwipeEnd);
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    void On_TouchStart(Gesture gesture)
    {
        // A touch on the feedback background itself closes the box.
        if (gesture.pickedUIElement == feedback_Box_goBg)
        {
            feedback_Box_goBg.SetActive(false);
        }
    }
    void On_SwipeEnd(Gesture gesture)
    {
        // Compares the swipe direction's name as a string: a right swipe steps to the previous
        // page and a left swipe to the next.
        if (gesture.swipe.ToString() == "Right")
        {
            SwipeRight();
        }
        if (gesture.swipe.ToString() == "Left")
        {
            SwipeLeft();
        }
    }
    /// <summary>
    /// index must be within goBg; the chosen page is activated and every other page is deactivated.
    /// </summary>
    private void ShowSelectIndex()
    {
        selectIndex = index;

        goBg[selectIndex].SetActive(true);

        for (int i = 0; i < goBg_Length; i++)
        {
            if (selectIndex != i)
            {
                goBg[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Moves forward but caps at page 2. Example with three pages: from 1, index becomes 2 and 2 %
    /// 3 stays 2, so page 2 shows; from 2, index becomes 3, is reset to 2 and returns without
    /// refreshing. With fewer pages, the modulo wraps instead.
    /// </summary>
    private void SwipeLeft()
    {
        index++;

        if (index < 3)
            index %= goBg_Length;
        else
        {
            index = 2;
            return;
        }


        ShowSelectIndex();
    }

    /// <summary>
    /// Moves back with a floor of 0; from page 0, index goes to -1, is reset to 0 and page 0 is
    /// shown again.
    /// </summary>
    private void SwipeRight()
    {
        index--;

        if (index == -1)
            index = 0;

        ShowSelectIndex();
    }

    private void OnImmediateEnterClick()
    {
        welcomeUi_Go.SetActive(false);
        selectUi_Go.SetActive(true);
    }
    private void OnFolderClick()
    {
        Favorites_Ui.SetActive(true);
    }
    private void OnScanClick()
    {
        selectUi_Go.SetActive(false);
        scan_Ui.SetActive(true);
    }
    private void OnBackFromScanClick()
    {
        scan_Ui.SetActive(false);
        selectUi_Go.SetActive(true);
    }
    /// <summary>
    /// Swaps the two feedback button animations, opens the feedback box and schedules the reverse
    /// swap half a second later.
    /// </summary>
    private void OnFeedbackClick()
    {
        Btn_Pre_Ani.DOPlayBackwards();
        Btn_Back_Ani.DOPlayForward();

        feedback_Box_goBg.SetActive(true);

        Invoke("Feedback_Btnback", 0.5f);

    }

    #endregion
}
