/*
 * Makes a room button open the area result screen and show the classify panel when clicked, then,
 * one frame later, pass its stored classification string and its own label text to
 * AreaSearchControl and wait for that control's LoadData to finish. Both values come from
 * SetClassifyStr. If AreaSearchControl has no instance yet, the code shows the classify panel
 * again, opens its sub-panels and restarts BtnClick. Each restart waits one more frame before it
 * checks again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AreaClassifyBtnClick : MonoBehaviour {
    public Button classifyBtn;
    public Text buttontext;

    public string classifyStr;
    // Use this for initialization
    void Start () {

        // When these fields are not assigned in the Inspector, they fall back to the Button on
        // this object and the first Text among its children.
        if (classifyBtn == null)
            classifyBtn = GetComponent<Button>();
        if (buttontext == null)
            buttontext = this.gameObject.GetComponentInChildren<Text>();
        // The listener is added in Start, after both fields are resolved, so a click always finds
        // buttontext set.
        classifyBtn.onClick.AddListener(() =>
            {
                UIManager.Instance.SetInterfaceForward(MainUI.instance.Area_result_ProductUI, true);
                MainUI.instance.Area_classify_UI.SetActive(true);
                StartCoroutine(BtnClick());
           }
        );
	}
    /// <summary>
    /// 设置区域分类的字符串
    /// </summary>
    public void SetClassifyStr(string _classifystr,string _button_str)
    {
        // Stores the classification string that is sent to the search later, and sets the label
        // text that serves as both the visible caption and the second search term.
        Debuger.Log("Set FirstClassify: " + _classifystr + " , Set SecondClassifyButton: " + _button_str);

        classifyStr = _classifystr;
        buttontext.text = _button_str;

    }


    public IEnumerator BtnClick()
    {
        // Waiting to the end of the frame lets AreaSearchControl run its OnEnable after the result
        // screen is brought forward.
        yield return new WaitForEndOfFrame(); //延迟1帧，等待AreaSearchControl OnEnable 初始化
        if (AreaSearchControl.instance != null)
        {
            AreaSearchControl.instance.class_word.text = buttontext.text;
            AreaSearchControl.instance.Place = classifyStr;

           

            // Yielding on the nested coroutine holds the pause and the hiding of the classify
            // panel until LoadData completes.
            yield return StartCoroutine(AreaSearchControl.instance.LoadData(classifyStr, buttontext.text, 1, 10));
            Debuger.Log("AreaSearchControl.instance.Place" + AreaSearchControl.instance.Place);
            yield return new WaitForSeconds(0.6f);
            MainUI.instance.Area_classify_UI.SetActive(false);
           

        }
        else
        {
            Debuger.Log("AreaSearchControl.instance == null");
            MainUI.instance.Area_classify_UI.SetActive(true);
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Area_result_ProductUI, false);
            MainUI.instance.Area_classify_UI.SetActive(true);
            AreaClassifyUI.instance.init(true);
            // The restart begins with the same end-of-frame wait, so it checks the instance again
            // on the next frame.
            StartCoroutine(BtnClick());
        }

    }
}
