/*
 * Lists brand or store entries in an EnhancedScroller, serving as its delegate and loading pages
 * from the brand-select URL. OnEnable creates a new list and runs LoadData for items 1 to 10 until
 * one LoadData has reached its end, whatever its outcome; later enables keep the list. Each drag
 * start then calls OnValueChange2, which fetches the next step_num items through AutoSearch
 * whenever no request is running. currentDownloadState prevents overlapping requests, index_end
 * marks the last item requested or held, and note_no_more_product drives the no-more-data tip in
 * OnEndDrag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using EnhancedUI.EnhancedScroller;
using PelteVio;

public class BrandScrollerViewCtrl : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IEnhancedScrollerDelegate
{
    public static BrandScrollerViewCtrl instance;
    private List<Data> _data;
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView cellPrefab;
    public RectTransform _content;
    public int cellSize;
    public int cellPadiding;
    public Button back_Btn;
    public Button search_Btn;
    private DownloadState currentDownloadState;
    /// <summary>
    /// Becomes Downloaded only at the end of LoadData, whether it got items, none, or an error;
    /// until then every OnEnable starts a new first load.
    /// </summary>
    private DownloadState initDownloadState;
    /// <summary>
    /// Number of items each AutoSearch asks for beyond index_end.
    /// </summary>
    private int step_num = 20;
    private int current_index = 0;
    private int index_start;
    private int index_end;
    private int num_result;
    private int save_result_num;

    private Vector2 prePointPos;
    private
    bool note_no_more_product;

    void OnEnable()
    {
        Debuger.Log("OnEnable: BrandScrollerViewCtrl!!!");
        if (initDownloadState != DownloadState.Downloaded)
        {
            // A new list replaces any list left by an earlier load that did not finish.
            _data = new List<Data>();
            StartCoroutine(LoadData(1, 10));
        }
    }
    public void refreshActiveView()
    {
        // Passes a fixed Vector2 of (0, 5) to the scroller's scroll handler, then refreshes the
        // active cells so visible views are rebuilt from current data.
        Vector2 para;
        para.x = 0;
        para.y = 5;
        scroller._ScrollRect_OnValueChanged(para);
        scroller._RefreshActive();

        Debuger.Log("BrandScrollerViewCtrl refresh views!");
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        //初始化
        scroller.Delegate = this;
        OnBtnAddListener();
    }

    void OnDisable()
    {
        // If the object is deactivated, its coroutines stop without reaching their last lines, so
        // the flag is cleared here to let later fetches start.
        currentDownloadState = DownloadState.NotStart;
        MainUI.instance.wrong_code_image.SetActive(false);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debuger.Log("On Value Drag!!!ProductSearchControl");
        //没有任务则进行
        if (currentDownloadState != DownloadState.Downloading)
        {
            OnValueChange2();
        }
        // Kept for the direction test in OnEndDrag.
        prePointPos = eventData.position;
        Debuger.Log("Begin Drag Pos: " + prePointPos.ToString());

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // Shows the tip only on an upward drag after AutoSearch found the end. The flag is cleared
        // only when the tip is shown, so it stays set through other drags.
        if (eventData.position.y > prePointPos.y && note_no_more_product)
        {
            string _wrong_tip = "已经没有更多数据了！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _wrong_tip, 0.5f));
            note_no_more_product = false;
        }
    }

    //滑动改变时
    public void OnValueChange2()
    {
        if (currentDownloadState == DownloadState.Downloading)
        {
            Debuger.Log("currentDownloadState is downloading");
            return;
        }
        // Unlike the area list, there is no visible-range check: every drag start with no request
        // running asks for 20 more items. With index_end 10, the request covers 11 to 30.
        currentDownloadState = DownloadState.Downloading;
        Debuger.Log("data.Count:" + _data.Count + ", index_end = " + index_end);
        StartCoroutine(AutoSearch(index_end + step_num));
    }

    /// <summary>
    /// On error, index_end goes back to index_start - 1 so the same range is asked for again. On a
    /// "null" body or parsed data, it becomes _data.Count.
    /// </summary>
    public IEnumerator AutoSearch(int _index)
    {
        this.index_start = this.index_end + 1;
        this.index_end = _index;
        Debuger.Log("开始自动搜索from" + this.index_start.ToString() + "to" + this.index_end.ToString());
        string url = StaticFunctionList.GetBrandSelect_url() + "from=" + this.index_start.ToString() + "&to=" + this.index_end.ToString();
        Debuger.Log("BrandScrollerViewCtrl auto search " + url);
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Debuger.Log("www.error: " + www.error);
            this.index_end = this.index_start - 1;
            string _wrong_tip = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _wrong_tip, 1.0f));
        }
        else
        {
            Debuger.Log("www.text: " + www.text);
            string json_text = www.text.Trim();
            if (json_text == "null")
            {
                Debuger.Log("BrandScrollerViewCtrl www.text: " + www.text);
                this.index_end = _data.Count;
                if (_data.Count == 0)
                {
                    // A "null" body with nothing loaded shows the no-result image instead of the
                    // tip.
                    MainUI.instance.wrong_code_image.SetActive(true);
                }
                else
                {
                    //设置是否需要更多数据提示
                    Debuger.Log("scroller.EndDataIndex: " + scroller.EndDataIndex + " , index_end : " + this.index_end);
                    // EndDataIndex is zero-based, so with 30 items the flag is set once index 29
                    // is visible.
                    if (this.index_end <= scroller.EndDataIndex + 1)
                    {
                        note_no_more_product = true;
                    }
                }
            }
            else
            {
                yield return StartCoroutine(JsonParse.GetStoreParaFromUrl(_data, json_text, this.scroller, true));
                this.index_end = _data.Count;
            }

        }
        www.Dispose();
        currentDownloadState = DownloadState.NotStart;
    }
    /// <summary>
    /// Clears the list and sets index_end to _to before the request. A failed first load therefore
    /// leaves index_end at _to, so after LoadData(1, 10) fails, the next AutoSearch starts at 11.
    /// On success, index_end becomes the number of items parsed.
    /// </summary>
    public IEnumerator LoadData(int _from, int _to)
    {
        currentDownloadState = DownloadState.Downloading;
        this.index_end = _to;
        _data.Clear();
        string url = StaticFunctionList.GetBrandSelect_url() + "from=" + _from.ToString() + "&to=" + _to.ToString();
        WWW www = new WWW(url);
        Debuger.Log(url);
        yield return www;

        if (www.error != null)
        {
            //失败
            Debuger.Log("error");
            string _wrong_tip = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _wrong_tip, 1.0f));
        }
        else
        {
            //成功
            Debuger.Log("www.text: " + www.text);
            string json_text = www.text.Trim();

            if (json_text == "null")
            {
                MainUI.instance.wrong_code_image.SetActive(true);
            }
            else
            {
                //成功得到新数据
                yield return StartCoroutine(JsonParse.GetStoreParaFromUrl(_data, json_text, this.scroller, false));
                this.index_end = _data.Count;
            }
        }
        www.Dispose();
        currentDownloadState = DownloadState.NotStart;
        // Marks the first load done even after an error or an empty answer, so OnEnable will not
        // run it again.
        initDownloadState = DownloadState.Downloaded;
    }

    public void OnBtnAddListener()
    {
        back_Btn.onClick.AddListener(() =>
        {
            //进行返回
            UIManager.Instance.getInterfaceBack(MainUI.instance.Brand_select_UI);
        });

        search_Btn.onClick.AddListener(() =>
        {
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Search_UI);
        });

    }
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // Returns 0 while _data is still null, which holds until the first OnEnable creates it.
        if(_data != null)
        {
            return _data.Count;
        }
        else
        {
            return 0;
        }
    }
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellSize;
    }
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Every item uses the one cellPrefab, whose view must be a CellStoreSearch to receive the
        // data.
        CellStoreSearch cellView = scroller.GetCellView(cellPrefab) as CellStoreSearch;
        cellView.SetData(_data[dataIndex]);

        return cellView;
    }
}
