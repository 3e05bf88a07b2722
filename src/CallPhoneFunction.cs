using UnityEngine;
using UnityEngine.UI;
public class CallPhoneFunction : MonoBehaviour
{
    public static CallPhoneFunction instance;
    public Button callSureBtn;
    public Button CallCancelBtn;
    public Text calltext;
    /// <summary>
    /// Separator inserted into numbers for display.
    /// </summary>
    private static string s_devide = "-";

    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Returns the number with a dash after the first three characters unless it already has one,
    /// so 0211234567 becomes 021-1234567. Numbers of three characters or fewer are returned as is.
    /// A null number hides the button and returns null.
    /// </summary>
    public string getPhone(string _phone, Button btn)
    {
        if (_phone == null)
        {
            btn.gameObject.SetActive(false);
            return null;
        }else
        {
            btn.gameObject.SetActive(true);
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                MakeSurePhoneCall(_phone,btn);
            });
        }
        if (_phone.Length > 3)
        {
            if (_phone.Contains("-"))
            {
                return _phone;
            }
            else
            {
                return _phone.Insert(3, s_devide);
            }
        }
        else// 如果小于3位，直接显示
        {
            return _phone;
        }
    }
    void MakeSurePhoneCall(string _phone ,Button btn)
    {
        //为calltext赋值 ，查看状态
        calltext.text = getPhone(_phone,btn);
        MainUI.instance.MakeSureCallUI.SetActive(true);
        callSureBtn.onClick.RemoveAllListeners();
        callSureBtn.onClick.AddListener(CallPhone);
        CallCancelBtn.onClick.RemoveAllListeners();
        CallCancelBtn.onClick.AddListener(()=> 
        {
            MainUI.instance.MakeSureCallUI.SetActive(false);
        });
    }
    //拨打电话
    private void CallPhone()
    {
        // The dialed URL uses the displayed text, dashes included.
        Application.OpenURL("tel://" + calltext.text);
        MainUI.instance.MakeSureCallUI.SetActive(false);
        // Removes itself so the confirm button keeps no stale call handler.
        callSureBtn.onClick.RemoveListener(CallPhone);
    }
    /// <summary>
    /// Needs at least three characters. Inserts a dash at index 3 and, when the result is longer
    /// than 8, another at index 8, so 13812345678 becomes 138-1234-5678. Passing isListen as false
    /// keeps the button's existing listener, which the confirmation path relies on.
    /// </summary>
    public string getMobilePhone(string _mobilephone, Button btn,bool isListen = true)
    {
        if (_mobilephone != null && _mobilephone.Length >= 3)
        {
            btn.gameObject.SetActive(true);
            if(isListen)
            {
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() =>
                {
                    MakeSureMoblieCall(_mobilephone,btn);
                });
            }
            string result = _mobilephone.Insert(3, s_devide);
            return result.Length > 8 ? result.Insert(8, s_devide) : result;
        }
        else
        {
            btn.gameObject.SetActive(false);
            return null;
        }
    }
    void MakeSureMoblieCall(string _mobilephone,Button btn)
    {
        calltext.text = getMobilePhone(_mobilephone ,btn, false);
        MainUI.instance.MakeSureCallUI.SetActive(true);
        callSureBtn.onClick.RemoveAllListeners();
        callSureBtn.onClick.AddListener(CallMobilePhone);
        CallCancelBtn.onClick.RemoveAllListeners();
        CallCancelBtn.onClick.AddListener(()=> 
        {
            MainUI.instance.MakeSureCallUI.SetActive(false);
        });
    }
    private void CallMobilePhone()
    {
        Application.OpenURL("tel://" + calltext.text);
        MainUI.instance.MakeSureCallUI.SetActive(false);
        callSureBtn.onClick.RemoveListener(CallMobilePhone);
    }
}
