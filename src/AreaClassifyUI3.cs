/*
 * Shows the first-level categories from the server as FirstClassifyUI3 rows, each paired with a
 * hidden second-level panel that opens on demand. loadDataThread fetches the JSON, restarts up to
 * three times on a non-success code, and passes the parsed ClassifyCategory to SetUIData.
 * SetUIData rebuilds two parallel lists, so index i in mFirstClassifyUIList and in
 * mSecondClassifyItemList3 refers to the same category. The one-argument OpenSecondClassifyUI
 * toggles panels in that list. The two-argument overload, which FirstClassifyUI buttons call,
 * moves a row's own panels under the last row and adds a bottom spacer. Both overloads share
 * mOpenedIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Galbevel.UI;
using Galbevel.Manager;
using LitJson;
using Galbevel.Common;
using Galbevel.Data;
using PelteVio;


public class AreaClassifyUI3 : MonoBehaviour {

    public static AreaClassifyUI3 instance;

    public Button bacBtn; //返回按钮
    public Button searchbtn; //搜索按钮


    Galbevel.Data.ClassifyCategory mClassifyCategory;


    public List<FirstClassifyUI3> mFirstClassifyUIList;
    public List<SecondClassifyItemList3> mSecondClassifyItemList3;

    [SerializeField]
    private GameObject mContentContainer;
    private int mLoadTimes;
    /// <summary>
    /// -1 means nothing is open. Both OpenSecondClassifyUI overloads read and write this field. The
    /// one-argument form treats it as an index into mSecondClassifyItemList3, and the two-argument
    /// form treats it as a panel index inside mOpenedFirstClassifyUI.
    /// </summary>
    private int mOpenedIndex = -1;
    private LoadingState mLoadingState;

    /// <summary>
    /// Row whose panel the two-argument overload last opened, or null once it is closed.
    /// </summary>
    private FirstClassifyUI mOpenedFirstClassifyUI;
    private GameObject mBlankLayoutBottom;

    private void Awake() {
    }

    void OnEnable() {
        // 进入界面自动加载数据. 
        if (mLoadingState != LoadingState.Loading
            && mLoadingState != LoadingState.Loaded) {
            mLoadingState = LoadingState.Loading;
            StartCoroutine(loadDataThread());
        }
    }

    void OnDisable() {
        mLoadTimes = 0;
        if (mLoadingState == LoadingState.Loading) {
            mLoadingState = LoadingState.NotStart;
        }
    }

    // Use this for initialization
    void Start() {
        instance = this; // 单例赋值
        OnBtnClick();
        // Starts no load. On first activation Unity runs OnEnable before Start, and OnEnable has
        // already started loadDataThread, so this only sets Loading again.
        mLoadingState = LoadingState.Loading;
    }

    public void init(bool s) {

    }

    public void OnBtnClick() {
        bacBtn.onClick.AddListener(
            () => {
                UIManager.Instance.getInterfaceBack(MainUI.instance.Area_classify_UI);
            }
        );

        searchbtn.onClick.AddListener(
            () => {
                MainUI.instance.gotoSearchUI();
            }
        );
    }


    // 设置一级分类的列数据
    private void SetUIData(Galbevel.Data.ClassifyCategory _data) {
        // Both lists are emptied first, so the indices for the new data start at 0.
        mSecondClassifyItemList3.Clear();
        mFirstClassifyUIList.Clear();

        List<Galbevel.Data.FirstCategory> listItems = _data.data.list;
        // A null list ends the call here and leaves mLoadingState at Loading.
        if (listItems == null) {
            Debuger.LogError("AreaClassifyUI2.SetUIData, para ClassifyCategory list is null!");
            return;
        }

        // Example: categories A, B and C give rows 0 to 2 plus hidden panels A_itemlist,
        // B_itemlist and C_itemlist at indices 0 to 2.
        int length = listItems.Count;
        for (int i = 0; i < length; i++) {
            FirstClassifyUI3 item = CreateNewFirstClassifyUI();
            item.SetClassifyInfo(listItems[i],i);
            mFirstClassifyUIList.Add(item);

            // Panels are created inactive directly under the content container, not under their
            // row.
            SecondClassifyItemList3 secList = AddSecondClassifyPanel(listItems[i].name+ "_itemlist");
            secList.SetFirstClassifyPara(listItems[i]);
            mSecondClassifyItemList3.Add(secList);
        }

        mLoadingState = LoadingState.Loaded;
    }

    /// <summary>
    /// The height becomes the sum of the active rows' heights and the width is unchanged. For
    /// example, three active rows of 120 give 360.
    /// </summary>
    private void RefreshContentSize() {
        int itemCount = mFirstClassifyUIList.Count;
        float totalHeight = 0f;
        for (int i = 0; i < itemCount; i++) {
            if (mFirstClassifyUIList[i].gameObject.activeSelf) {
                totalHeight += mFirstClassifyUIList[i].gameObject.GetComponent<RectTransform>().sizeDelta.y;
            }
        }
        Vector2 temp_size = mContentContainer.GetComponent<RectTransform>().sizeDelta;
        mContentContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(temp_size.x, totalHeight);
    }

    private void ChangeContentSize(float _chang_size) {
        Vector2 temp_size = mContentContainer.GetComponent<RectTransform>().sizeDelta;
        mContentContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(temp_size.x, temp_size.y + _chang_size);
    }

    /// <summary>
    /// 在mSecondClassifyItemList3里找到第_index个item，然后打开它
    /// _index只在代表mSecondClassifyItemList3链表的索引
    /// </summary>
    /// <param name="_index"></param>
    public void OpenSecondClassifyUI(int _index) {
        Debuger.Log("AreaClassifyUI3. OpenSecondClassifyUI!!! _index: " + _index);
        // Example: clicking 2 while 0 is open hides 0, shows 2 and stores 2. Clicking 2 again
        // hides it and stores -1.
        if (mOpenedIndex == _index) {
            // 如果点击两次都在同一选项，则关闭它
            mSecondClassifyItemList3[_index].gameObject.SetActive(false);

            mOpenedIndex = -1;
        } else {
            // 关闭已经展开的选项卡 mOpenedIndex == -1表示当前没有展开项
            if (mOpenedIndex != -1) {
                mSecondClassifyItemList3[mOpenedIndex].gameObject.SetActive(false);
            }

            // 打开新选项卡
            mSecondClassifyItemList3[_index].gameObject.SetActive(true);

            // The new index is stored only after the old panel was hidden, because the hide step
            // reads the old value.
            mOpenedIndex = _index;
        }
    }

    /// <summary>
    /// Toggles a panel owned by a FirstClassifyUI row. It follows the same close-then-open flow as
    /// the one-argument form, and adds reparenting and the bottom spacer.
    /// </summary>
    public void OpenSecondClassifyUI(FirstClassifyUI _firstClassifyUI, int _index) {
        int firstItemLastModule = mFirstClassifyUIList.Count;
        if (_firstClassifyUI.mSecondClassifyItemLists.Count <= _index) {
            return;
        }

        if (_firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.activeSelf) {
            _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.SetActive(false);

            _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.transform.SetParent(_firstClassifyUI.gameObject.transform, true);
            _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);

            // 当前打开的展开列表 为 mFirstClassifyUIList中最后一项
            if (_firstClassifyUI == mFirstClassifyUIList[firstItemLastModule - 1]) {
                SetBottomLayoutElement(_firstClassifyUI.mSecondClassifyItemLists[_index].gameObject, false);
            }

            // These resets also serve the recursive close below, which runs before the new panel
            // is recorded.
            mOpenedFirstClassifyUI = null;
            mOpenedIndex = -1;

            return;

        } else {
            //打开 二级分类界面
            _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.SetActive(true);


            _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.transform.SetParent(mFirstClassifyUIList[firstItemLastModule - 1].gameObject.transform, true);


            if (mOpenedFirstClassifyUI != null && mOpenedIndex != -1) {
                // Closes the previous panel through the active branch above. It must run before
                // the record is overwritten at the end of this branch.
                OpenSecondClassifyUI(mOpenedFirstClassifyUI, mOpenedIndex);
            }

            // 当前打开的展开列表 为 mFirstClassifyUIList中最后一项
            if (_firstClassifyUI == mFirstClassifyUIList[firstItemLastModule - 1]) {
                SetBottomLayoutElement(_firstClassifyUI.mSecondClassifyItemLists[_index].gameObject, true);
            }

            mOpenedFirstClassifyUI = _firstClassifyUI;
            mOpenedIndex = _index;

        }
    }

    private void SetBottomLayoutElement(GameObject _secondItemListObj, bool _isVisible) {
        if (!_isVisible) {// 如果_isVisible为false，则直接隐藏
            if (mBlankLayoutBottom != null) {
                mBlankLayoutBottom.SetActive(false);
            }
            return;
        }
        if (mBlankLayoutBottom == null) {// GameObject 若为null则创建

            mBlankLayoutBottom = Instantiate(Resources.Load("BlankLayoutBottomPrefab") as GameObject);
            mBlankLayoutBottom.SetActive(_isVisible);
            mBlankLayoutBottom.transform.SetParent(mContentContainer.transform, false);
            mBlankLayoutBottom.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
            mBlankLayoutBottom.transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
        }
        mBlankLayoutBottom.SetActive(_isVisible);// 用于激活 GameObject
        LayoutElement tempLayoutElement = mBlankLayoutBottom.GetComponent<LayoutElement>();// 组件 LayoutElement
        if (tempLayoutElement == null) {// 无组件则重新创建
            tempLayoutElement = mBlankLayoutBottom.AddComponent<LayoutElement>();
        }
        // 设置 prefab   preferredHeight
        Vector2 _items_size = _secondItemListObj.GetComponent<RectTransform>().sizeDelta;
        // Through a layout group, these sizes make the spacer reserve the open panel's sizeDelta
        // at the bottom of the container.
        tempLayoutElement.preferredHeight = _items_size.y;
        tempLayoutElement.preferredWidth = _items_size.x;
    }

    private FirstClassifyUI3 CreateNewFirstClassifyUI() {
        GameObject classifyUIObj = Instantiate(Resources.Load("CommonSubClassifyUIPrefab3") as GameObject);
        classifyUIObj.SetActive(true);
        classifyUIObj.transform.SetParent(mContentContainer.transform, false);
        return classifyUIObj.GetComponent<FirstClassifyUI3>();
    }

    /// <summary>
    /// Builds one hidden second-level panel under the content container and renames it, for example
    /// A_itemlist for category A.
    /// </summary>
    private SecondClassifyItemList3 AddSecondClassifyPanel(string _name = "defaultSecondClassifyPanel") {
        GameObject secondClaPanel = Instantiate(Resources.Load("SecondSubClassifyUI3") as GameObject);
        secondClaPanel.transform.SetParent(mContentContainer.transform, false);
        secondClaPanel.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
        secondClaPanel.transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
        secondClaPanel.name = _name;
        secondClaPanel.SetActive(false);
        return secondClaPanel.GetComponent<SecondClassifyItemList3>();
    }

    private System.Collections.IEnumerator loadDataThread() {
        var request = new BestHTTP.HTTPRequest(new System.Uri(StaticFunctionList.GetClassifyCategory()));
        request.Send();
        yield return StartCoroutine(request);

        // 为了防止loading 闪屏太快， 所以等待0.3s。
        yield return new WaitForSeconds(0.3f);

        string result = request.Response != null ? request.Response.DataAsText : null;
        Debuger.Log("Result: =》" + result);
        Debuger.Log("Url: " + StaticFunctionList.GetClassifyCategory());
        if (result != null) {
            try {
                Galbevel.Data.PreUIData predata = JsonMapper.ToObject<Galbevel.Data.PreUIData>(result);
                // Only code "1001" builds the UI. Every other code goes to the restart path.
                if (predata.code.Equals("1001")) {
                    mClassifyCategory = JsonMapper.ToObject<Galbevel.Data.ClassifyCategory>(result);
                    SetUIData(mClassifyCategory);
                } else if (predata.code.Equals("1002")) {
                    // Starting from 0, this allows 3 restarts and 4 requests in all before the
                    // coroutine gives up.
                    if (mLoadTimes >= 3) {
                        yield break;
                    }
                    mLoadTimes++;
                    Debuger.LogError("Run after yield break!");
                    StartCoroutine(loadDataThread());
                } else {
                    if (mLoadTimes >= 3) {
                        yield break;
                    }
                    mLoadTimes++;
                    Debuger.LogError("Run after yield break!");
                    StartCoroutine(loadDataThread());
                }
            } catch (System.Exception e) {
                // Errors are only logged, and mLoadingState stays Loading until OnDisable.
                Debug.Log(e.ToString());
            }
        }
        yield return null;
    }
}
