/*
 * Shows paged search results for a place and type in an EnhancedScroller, acting as its delegate
 * for cell count, size and views. LoadData fetches a first range of results into the shared _data
 * list. After that, each drag start calls OnValueChange2, which starts AutoSearch for the next
 * step_num items once the last visible cell is near the end of the list. Both coroutines set
 * currentDownloadState to Downloading while a request is in flight and back to NotStart when done,
 * so fetches do not overlap. index_start and index_end track the requested range, and
 * note_no_more_product lets OnEndDrag show a no-more-data tip on an upward drag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web;
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using EnhancedUI.EnhancedScroller;
using System;
using UnityEngine.EventSystems;

public class AreaSearchControl : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IEnhancedScrollerDelegate
{
    /// <summary>
    /// Set in Start, so it points at the most recently started instance; other code reaches this
    /// control through it.
    /// </summary>
    public static AreaSearchControl instance;

    public Button back_Btn;
    public Button search_Btn;

    public Text class_word;

    public string Place;

    private List<Data> _data;
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView cellPrefab;
    public EnhancedScrollerCellView pictureCellViewPrefab;
    public RectTransform _content;
    /// <summary>
    /// Serves two purposes: the number of extra items each automatic fetch requests, and how close
    /// to the list end the visible range must get before a fetch starts.
    /// </summary>
    public int step_num = 3;
    public int cellSize;
    public int cellPadiding;

    private string place;
    private string type;
    private int current_index = 0;
    private int index_start;
    private int index_end;
    private int num_result;
    private int save_result_num;
    /// <summary>
    /// Downloading while a LoadData or AutoSearch request is running; OnValueChange2 refuses to
    /// start another fetch until this returns to NotStart.
    /// </summary>
    public DownloadState currentDownloadState;
    private Vector2 prePointPos;
    /// <summary>
    /// Set by AutoSearch when the server has no more rows and the last item is on screen; OnEndDrag
    /// reads it and then clears it.
    /// </summary>
    private bool note_no_more_product;

	// Use this for initialization
	void Start ()
    {
        instance = this;

        //初始化
        _data = new List<Data>();
        // Registers this object as the scroller's source of cell count, sizes and views, which
        // every later ReloadData call relies on.
        scroller.Delegate = this;

        ListenAllButton();
    }
	
    void OnDisable()
    {
        // The null checks let this run even when MainUI.instance is unset or its image is gone.
        if (MainUI.instance != null&& MainUI.instance.wrong_code_image != null)
        {
            MainUI.instance.wrong_code_image.SetActive(false);
        }
    }
    void OnEnable()
    {
        // Redraws visible cells from their current data when the view returns, and skips this when
        // nothing is loaded.
        if(this._data!=null&& this._data.Count!=0)
        {
            this.scroller.RefreshActiveCellViews();
        }
    }
    /// <summary>
    /// Empties the results and reloads the scroller so it shows zero cells.
    /// </summary>
    public void AreaResultDisable()
    {
        _data.Clear();
        scroller.ReloadData();
    }
    void ListenAllButton()
    {
        // Going back also clears the results and hides the no-result image, so the next search
        // starts from an empty list.
        back_Btn.onClick.AddListener(()=> 
        {
            UIManager.Instance.getInterfaceBack(MainUI.instance.Area_result_ProductUI);
            if(SelectedCellManager.instance != null)
                SelectedCellManager.instance.HideComboBox();
            MainUI.instance.wrong_code_image.SetActive(false);
            _data.Clear();
            scroller.ReloadData();
        });
        search_Btn.onClick.AddListener(delegate {
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Search_UI);
        });
    }
    /// <summary>
    /// Starts a search with _x and _y as the from and to bounds, and saves place and type for later
    /// AutoSearch calls. On success, index_end becomes the full list length so the next fetch
    /// continues after it. A network error clears the list. A literal "null" body also clears it
    /// and shows the no-result image.
    /// </summary>
    public IEnumerator LoadData(string _place, string _type,int _x,int _y)
    {
        currentDownloadState = DownloadState.Downloading;
        index_start = _x;
        index_end = _y;
        this.place = _place;
        this.type = _type;

        //转编码
        string trans_place = HttpUtility.UrlEncode(_place);
        string trans_type = HttpUtility.UrlEncode(_type);

        //"place":"", "type":"","from":,"to":
        string url = StaticFunctionList.GetAreaSelect_url() + "place=" + trans_place + "&type=" + trans_type + "&from=" + _x.ToString() + "&to=" + _y.ToString();

        WWW www = new WWW(url);
        Debuger.Log("url="+url);
        yield return www;
        if (www.error != null)
        {
            Reset();
            //失败
            Debuger.Log("error: " + www.error);
            string _wrong_tip = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _wrong_tip, 1.0f));
        }
        else
        {
            //成功
            Debuger.Log("www.text==AreaSelect=" + www.text);
            string json_text = www.text.Trim();

            // The server answers with the literal text null when nothing matches.
            if (json_text == "null")
            {
                Debuger.Log("www.text==AreaSelect11111111111111=>" + www.text);
                MainUI.instance.wrong_code_image.SetActive(true);
                Reset();
            }
            else
            {
                Debuger.Log("www.text==AreaSelect2222222222221=>" + www.text);
                // Waits for the parse coroutine to add items to _data before index_end reads the
                // count; this call passes false where AutoSearch passes true.
                yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr(_data, json_text, this.scroller, false));
                index_end = _data.Count;
            }
        }
        www.Dispose();
        // Reached on every path, including errors and empty answers, so later drags can trigger
        // fetches again.
        currentDownloadState = DownloadState.NotStart;
    }


    /// <summary>
    /// A drag start may trigger a fetch; the pointer position is saved so OnEndDrag can tell which
    /// way the drag went.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        //没有任务则进行
        if (currentDownloadState != DownloadState.Downloading)
        {
            OnValueChange2();
        }
        prePointPos = eventData.position;

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        Debuger.Log("end pos: " + eventData.position + " , note no more product is " + note_no_more_product);
        //只有存在更多数据时才显示提示
        if (eventData.position.y > prePointPos.y && note_no_more_product)
        {
            string _wrong_tip = "已经没有更多数据了！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _wrong_tip, 0.5f));
        }
        //重置
        note_no_more_product = false;
    }
    //滑动改变时
    public void OnValueChange2()
    {
        if (currentDownloadState == DownloadState.Downloading)
        {
            Debuger.Log("currentDownloadState is downloading");
            return;
        }
        if (_data == null)
        {
            Debuger.Log("_data in StoreSearchControl is null!");
        }
        else if (scroller.EndDataIndex + step_num > _data.Count)
        {
            currentDownloadState = DownloadState.Downloading;
            StartCoroutine(AutoSearch(this.index_end + step_num));
        }
    }
    /// <summary>
    /// Requests the range just after the current one, from index_end + 1 to _index. With index_end
    /// 10 and step_num 3, the query asks for 11 to 13. On success or an empty answer, index_end
    /// becomes _data.Count.
    /// </summary>
    public IEnumerator AutoSearch(int _index)
    {
        this.index_start = this.index_end + 1;
        this.index_end = _index;

        string trans_place = HttpUtility.UrlEncode(place);
        string trans_type = HttpUtility.UrlEncode(type);

        //"place":"", "type":"","from":,"to":
        string url = StaticFunctionList.GetAreaSelect_url() + "place=" + trans_place + "&type=" + trans_type + "&from=" + this.index_start.ToString() + "&to=" + this.index_end.ToString();
        Debuger.Log("开始自动搜索from" + this.index_start.ToString() + "to" + this.index_end.ToString() + "url" + url);
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Debuger.Log("www.error: " + www.error);
            // On error, index_end rolls back to the value it had before this call (10 in the
            // example above), so the same range is requested on the next drag.
            this.index_end = this.index_start - 1;
            string _wrong_tip = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _wrong_tip, 1.0f));
        }
        else
        {
            Debuger.Log("www.text==AreaSelect=" + www.text);
            string json_text = www.text.Trim();
            if (json_text == "null")
            {
                // No more rows, so index_end is pinned to the number of items actually held.
                this.index_end = _data.Count;
                Debuger.Log("ProductSearchControl : www.text: " + www.text);
                if (_data.Count == 0)
                {
                    MainUI.instance.wrong_code_image.SetActive(true);
                    Reset();
                }
                else
                {
                    //设置是否还有更多数据
                    Debuger.Log("scroller.EndDataIndex: " + scroller.EndDataIndex + " , index_end : " + this.index_end);
                    // Marks the end as reached only when the last item is on screen. EndDataIndex
                    // is zero-based, so with 25 items it must be at least 24.
                    if (this.index_end <= scroller.EndDataIndex + 1)
                    {
                        note_no_more_product = true;
                    }
                }
            }
            else
            {
                // The parser appends the new items to _data; this call passes true where LoadData
                // passes false.
                yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr(_data, json_text, this.scroller, true));
                this.index_end = _data.Count;
            }
        }
        www.Dispose();
        currentDownloadState = DownloadState.NotStart;
    }
    private void Reset()
    {
        _data.Clear();
        scroller.ReloadData();
    }
    //展示数据列表
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Chooses the picture prefab for PictureData items and the plain prefab for all others.
        // Either view must be a CellView, because the result is cast to one before data is bound.
        CellView cellView = scroller.GetCellView(_data[dataIndex] is PictureData ? pictureCellViewPrefab : cellPrefab) as CellView;
        // The recycled view is activated explicitly before its data is set.
        cellView.gameObject.SetActive(true);
        cellView.SetData(_data[dataIndex]);

        return cellView;
    }

    
}
