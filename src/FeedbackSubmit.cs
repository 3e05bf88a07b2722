/*
 * Sends a feedback message, with an email address or mobile number, to the server as a GET
 * request. submitFeedback checks for a running send and for a repeat of the last sent text.
 * JudgeInput then validates both fields and shows a one-second note for each problem, and only a
 * fully valid form starts submitFeedbackByPhpGetFunction. currentSubmitState blocks overlapping
 * sends. information holds the last sent text, so identical text is ignored until a send fails or
 * the object is disabled mid-send.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class FeedbackSubmit : MonoBehaviour {


    public static FeedbackSubmit instance;

    public enum SubmitState { Free, Submitting}
    private SubmitState currentSubmitState;
    private string email_Address;
    private string information;

    public Text contactWay_Text;

    public Text info_Text;

    public InputField contactWay_Field;
    public InputField info_Text_Field;
    public Button submitBtn;

    public Button backBtn;

    private bool isError = false;

    public Text noteNewsText;
    private GameObject noteNews;

    //检验输入数据的合法性
    private Regex mobileRegex;
    private Regex emailRegex;

    private string submitType= string.Empty;

    public Image sendSuccess_Image;
    public Text sendSuccess_Image_Text;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Clearing the fields on disable makes the form open empty. A send still in flight is marked
    /// Free and its remembered text dropped, so the same text can be sent again.
    /// </summary>
    void OnDisable()
    {
        contactWay_Field.text = string.Empty;
        info_Text_Field.text = string.Empty;
        if (currentSubmitState == SubmitState.Submitting)
        {
            currentSubmitState = SubmitState.Free;
            information = null;
        }
    }


    // Use this for initialization
    void Start()
    {
        // noteNews is the parent of the note Text and is shown and hidden as a whole.
        noteNews = noteNewsText.transform.parent.gameObject;

        submitBtn.onClick.AddListener(submitFeedback);
        backBtn.onClick.AddListener(delegate { UIManager.Instance.getInterfaceBack(MainUI.instance.Feedback_UI); });

        // Matches text that starts with one or more 1s, then one or more of 3, 5, 7, 8 or a
        // literal '|', then nine digits, with nothing required after that; for example 15000000000
        // matches as 1, 5, then 000000000.
        mobileRegex = new Regex(@"^[1]+[3|5|7|8]+\d{9}");
        // Requires a local part of letters, digits, _, - or ., then @, then either a bracketed
        // three-number dotted prefix or one or more dot-ended labels. It ends in 2-4 letters or
        // 1-3 digits and an optional ].
        emailRegex = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }

    //判断从界面上输入的信息
    IEnumerator JudgeInput()
    {

        // An empty message sets isError and shows its note for one second, but the contact check
        // below still runs and may show its own note afterwards.
        if (info_Text.text == string.Empty)
        {
            isError = true;
            noteNews.SetActive(true);
            noteNewsText.text = "您输入的内容为空";
            yield return new WaitForSeconds(1f);
            noteNews.SetActive(false);
            yield return null;
        }
        else
        {
            isError = false;
        }

        // Email is tested before mobile, and the kind that matches becomes the type parameter of
        // the request.
        if (emailRegex.IsMatch(contactWay_Text.text))
        {
             submitType = "email";

        }
        else if (mobileRegex.IsMatch(contactWay_Text.text))
        {
            submitType = "mobile";
        }
        else
        {
            isError = true;
            noteNews.SetActive(true);
           if(contactWay_Text.text == string.Empty)
           {
               noteNewsText.text = "请输入您的联系方式";
           }
           else
           {
               noteNewsText.text = "联系方式格式不正确";

           }
            yield return new WaitForSeconds(1f);
            noteNews.SetActive(false);
        }

        // Either check can set isError, and it is reset to false only when the message is
        // non-empty, so any failure stops the send.
        if (!isError)
        {
            Debuger.Log("send info!!feed back");
            currentSubmitState = SubmitState.Submitting;

            StartCoroutine(submitFeedbackByPhpGetFunction());
        }
    }

    //验证客户端输入的合法性
    public void submitFeedback()
    {
        // Ignored while a send is in flight, and also when the trimmed message equals the last one
        // sent.
        if (currentSubmitState == SubmitState.Submitting)
        {
            return;
        }

        if (information != null && information.Equals(info_Text.text.Trim()))
            return;
        StartCoroutine(JudgeInput());
    }

    /// <summary>
    /// Swaps in other Text sources for the contact and message before running the normal checks;
    /// later calls keep using them.
    /// </summary>
    public void submitFeedback(Text _email, Text _info)
    {
        contactWay_Text = _email;
        info_Text = _info;
        submitFeedback();
    }

    IEnumerator submitFeedbackByPhpGetFunction()
    {

        // The trimmed values are stored before sending, so a later submit with the same trimmed
        // text is ignored.
        email_Address = contactWay_Text.text.Trim();
        information = info_Text.text.Trim();

        string encodedInformation = System.Web.HttpUtility.UrlEncode(information);
        Debuger.Log("==================111111111111111");

        string token = TokenCreator.createToken("YOUR_TOKEN_KEY");

        // The message and contact are URL-encoded; the device ID and token are appended as they
        // are.
        string url = StaticFunctionList.getFeedbackURL() + "?msg=" + encodedInformation + "&type=" + submitType + "&contact="+System.Web.HttpUtility.UrlEncode(email_Address)+"&userCode=" + StaticFunctionList.getDeviceUniqueId()+"&token="+token;
        Debuger.Log("222222222222222" + StaticFunctionList.getFeedbackURL());
        WWW www = new WWW(url);
        Debuger.Log("upload url is : " + StaticFunctionList.getFeedbackURL());

        // Yielding on WWW waits until the request completes.
        yield return www;
        Debuger.Log("==================3333333333333");
        if (www.error != null)
        {
          
            Debuger.Log("www.error: " + www.error);
            // On failure the remembered text and address are cleared, so the same message can be
            // resent.
            SendState("发送失败");
            information = null;
            email_Address = null;

        }
        else
        {
            Debuger.Log("www.text: " + www.text);
            isError = false;
            contactWay_Field.text = string.Empty;
            info_Text_Field.text = string.Empty;

            SendState("发送成功");
        }

        // Reached on both outcomes, so a new submission is possible afterwards.
        currentSubmitState = SubmitState.Free;
    }

    public void disableUI()
    {
    }

    public void SendState(string state)
    {
        sendSuccess_Image.gameObject.SetActive(true);
     sendSuccess_Image_Text.text = state;
        // Image and text fade to full alpha over 2 s. When each fade finishes its alpha drops to
        // 0, and the text's completion also hides the image object.
        sendSuccess_Image.DOFade(1f, 2f).OnComplete(() =>
        {
            
            sendSuccess_Image.color = new Color(1f, 1f, 1f, 0f);
        });
        sendSuccess_Image_Text.DOFade(1f, 2f).OnComplete(() =>
        {
            sendSuccess_Image_Text.color = new Color(1f, 1f, 1f, 0f);
            sendSuccess_Image.gameObject.SetActive(false);
        });
    }
}
