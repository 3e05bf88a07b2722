/*
 * Feeds a vertical EnhancedScroller a mixed list. Index 0 is a hot-banner row, index 1 is a
 * middle-button row, and furniture-suit, product and picture entries fetched from a server in
 * pages follow. The controller is the scroller's delegate and maps each entry's runtime type to a
 * row height and a cell prefab. Start seeds the two header rows and requests the first range. Each
 * drag start checks whether the visible end is near the loaded end and, if so, AutoSearch fetches
 * the next step_num entries. currentDownloadState keeps drag-triggered fetches from overlapping,
 * and JsonParse appends parsed entries to the shared _data list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using LitJson;
using DG.Tweening;
using UnityEngine.EventSystems;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class FurnitureSuitController : MonoBehaviour,IBeginDragHandler,IEndDragHandler,IEnhancedScrollerDelegate{

    /// <summary>
    /// Set in Awake, so the most recently awakened controller receives the static like-count
    /// updates.
    /// </summary>
    public static FurnitureSuitController instance;

    /// <summary>
    /// Layout is ScrHotBannerData at index 0, MiddleBtnBgData at index 1, then content, which is
    /// why the loaded content count is always taken as _data.Count - 2.
    /// </summary>
    private List<Data> _data;
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView furnitureSuitPrefab;  //瞄家居套装

    public EnhancedScrollerCellView pictureCellViewPrefab;  //壁画
    public EnhancedScrollerCellView productCellViewPrefab;  //家具
    public EnhancedScrollerCellView ScroHotbannerPrefab;
    public EnhancedScrollerCellView MiddleBtnPrefab;

    public RectTransform _content;
    public int cellSize;
    public int cellPadiding;
    /// <summary>
    /// The first request asks the server for from=1&amp;to=11.
    /// </summary>
    public int first_time_load_from_x=1;
    public int first_time_load_from_y = 11;
    /// <summary>
    /// Serves both as the lookahead threshold in OnValueChange2 and as the size of the next
    /// requested range, e.g. index_end 11 with step 8 requests from=12&amp;to=19.
    /// </summary>
    public int step_num  = 8;//一次滑动控制加载几个项目
    /// <summary>
    /// Downloading blocks new drag-triggered fetches; LoadData and AutoSearch set it back to
    /// NotStart on every path once their request finishes.
    /// </summary>
    public DownloadState currentDownloadState;
    private int current_index;
    private int index_start;//0;
    [SerializeField]
    private int index_end;//11;
    private Vector2 prePointPos;
    /// <summary>
    /// Set by AutoSearch when the server has no more entries and the loaded rows do not reach past
    /// the visible end; OnEndDrag reads and clears it.
    /// </summary>
    private bool note_no_more_product = false;
    private void Awake()
    {
        instance = this;
    }
	// Use this for initialization
	void Start () {
        Debuger.Log("FurnitureSuitController gameobject name : " + this.gameObject.name);
        StartCoroutine(initFurnitureSuitController());
	}

    /// <summary>
    /// The delegate must be assigned before the scroller asks for cells, and the two header rows go
    /// in first so content starts at index 2. Marking the state Downloading before LoadData keeps a
    /// drag during the first load from also starting AutoSearch.
    /// </summary>
    IEnumerator initFurnitureSuitController()
    {
        _data  = new List<Data>();
        scroller.Delegate = this;//把Delegate改为本脚本，执行本脚本下的代码来为数组赋值自动加载图片

        //add ScrHotBannerData at first index
        _data.Add(new ScrHotBannerData());
        _data.Add(new MiddleBtnBgData());
        currentDownloadState = DownloadState.Downloading;
        //load first part into the array
        yield return StartCoroutine(LoadData(first_time_load_from_x, first_time_load_from_y));
    }

    /// <summary>
    /// Resets the flag so a fetch that is cut off while disabled does not leave every later drag
    /// returning early.
    /// </summary>
    private void OnDisable()
    {
        Debuger.Log("On Disable FurnitureSuitController!!!");
        currentDownloadState = DownloadState.NotStart;
    }

    /// <summary>
    /// Rebuilds the list from scratch after a network failure and restarts the banner carousel.
    /// ScrHotBannerBg.SetData triggers a banner reload only when its entry's reload flag is true.
    /// </summary>
    public void NetErrorRefresh()
    {
        _data = new List<Data>();
        scroller.Delegate = this;//把Delegate改为本脚本，执行本脚本下的代码来为数组赋值自动加载图片

        HotBannerViewScrollerControl.instance.NetErrorBannerRefresh();
        //add ScrHotBannerData at first index
        _data.Add(new ScrHotBannerData(true));
        _data.Add(new MiddleBtnBgData());
        // Redraws the visible cells against the new two-row list before the first page arrives.
        scroller.RefreshAllDataActiveViews();

        Debuger.Log("NetErrorRefresh!!!");

        //load data
        StartCoroutine(LoadData(first_time_load_from_x, first_time_load_from_y));
    }

    /// <summary>
    /// Requests the inclusive range _x.._y. On a request error it only reloads the scroller, so the
    /// header rows still show. A body of the literal text null shows wrong_code_image. Otherwise
    /// JsonParse appends the entries to _data.
    /// </summary>
    public  IEnumerator LoadData(int _x,int _y)
    {
        index_start = _x;
        index_end = _y;
        // With the defaults the query part is "from=1&to=11".
        string url = StaticFunctionList.Getfunituresuit_url()+ "from=" + _x.ToString() + "&to=" + _y.ToString();
        Debuger.Log("ralvovik loadData: " + url);
        WWW www = new WWW(url);//下载网址内容，处理好返回值
        yield return www;
        if (www.error != null)
        {
            scroller.ReloadData();
            Debuger.Log("ralvovik www.error===="+www.error);
        }
        else
        {
            Debuger.Log("ralvovik 瞄家具www.text: " + www.text);
            string json_str = www.text.Trim();
            if (json_str == "null")
            {
                MainUI.instance.wrong_code_image.SetActive(true);
            }
            else
            {
                //start parse json from url
                yield return StartCoroutine(JsonParse.GetFurnitureSuitDataFromUrl(_data, json_str, scroller, false));
                // Example: the 2 header rows plus 11 parsed entries give Count 13, so index_end
                // becomes 11.
                index_end = _data.Count-2;//减去HotBanner和MiddleBtn
            }
        }
        // Reached by all three branches, so the request is disposed and the state is released even
        // after an error.
        www.Dispose();
        currentDownloadState = DownloadState.NotStart;
    }

    /// <summary>
    /// Static entry point for other screens. If no controller exists, the update is only logged and
    /// dropped.
    /// </summary>
    public static void staticUpdateData(string _id,int _like_num)
    {
        if(instance != null)
        {
            instance.updateData(_id, _like_num);
        }
        else
        {
            Debuger.Log("FurnitureSuitController is null!");
        }
    }

    /// <summary>
    /// Scans every entry and updates all products whose product_id matches, or all pictures whose
    /// pictureId matches, so duplicate ids are all updated. Furniture suits and header rows are
    /// skipped. Only active cells are redrawn; rows scrolled in later get the new value when
    /// GetCellView rebinds them from _data.
    /// </summary>
    private void updateData(string _id, int _like_num)
    {
        Debuger.Log("updateData, _id " + _id);

        int _length = this._data.Count;
        for (int i = 0; i < _length; i++)
        {
            if (this._data[i] is ProductData)
            {
                Debuger.Log("_data[i] as ProductData).para.product_id"+(_data[i] as ProductData).para.product_id);
                if ((this._data[i] as ProductData).para.product_id.Equals(_id))
                {
                    (this._data[i] as ProductData).para.likeNum = _like_num;
                    Debuger.Log("_like_num is " + _like_num);
                }
            }
            else if (this._data[i] is PictureData)
            {
                if ((this._data[i] as PictureData).para.pictureId.Equals(_id))
                {
                    (this._data[i] as PictureData).para.favorite = _like_num;
                }
            }
        }
        this.scroller.RefreshActiveCellViews();
    }

    /// <summary>
    /// The lookahead check runs once per drag start rather than on every scroll change. The start
    /// position is kept for the direction test in OnEndDrag.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        Debuger.Log("begin pos: " + eventData.position.ToString());
        Debuger.Log("On Value Drag!!!");
        OnValueChange2();
        prePointPos = eventData.position;
        Debuger.Log("Begin Drag Pos: " + prePointPos.ToString());
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debuger.Log("end pos: " + eventData.position.ToString()+" , note no more product is "+note_no_more_product);
        // Screen y grows upward, so a larger end y means the finger moved up and the list was
        // pushed toward its end.
        if(eventData.position.y > prePointPos.y)
        {
            if (note_no_more_product)
            {
                string _str = "已经没有更多数据了！";
                //No More Data
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText,
                     _str, 0.5f));
            }
        }
        // Cleared after every drag, so one empty server reply produces the notice at most once.
        note_no_more_product = false;
    }

    //如果不是正在下载，总数据量 小于 滑动后显示的末尾序数+本次加载量 ，那么加载下一页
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
            return;
        }

        // Both bounds must be exceeded. Example: Count 13, index_end 11, EndDataIndex 8 and step 8
        // give 16 > 13 and 16 > 11, so AutoSearch(19) fetches 12..19.
        if ((scroller.EndDataIndex + step_num > _data.Count)&&(scroller.EndDataIndex+step_num> index_end))
        {
            currentDownloadState = DownloadState.Downloading;
            StartCoroutine(AutoSearch(index_end + step_num));
        }
    }

    /// <summary>
    /// Requests index_end+1.._index and advances index_end before the reply arrives.
    /// </summary>
    public  IEnumerator AutoSearch(int _index)
    {
        index_start = index_end + 1;
        index_end = _index;
        
        string url = StaticFunctionList.Getfunituresuit_url() + "from=" + index_start.ToString() + "&to=" + index_end.ToString();
        
        Debuger.Log("开始自动搜索from" + index_start.ToString() + "to" + index_end.ToString() + "url" + url);
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debuger.Log("www.error: " + www.error);
            // Rolls index_end back to just before the requested range, so the next drag asks for
            // the same range again.
            index_end = index_start - 1;
            //https://docs.unity3d.com/ScriptReference/MonoBehaviour.StartCoroutine.html
            string _str = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,MainUI.instance.Wrong_code_newsText,
                _str, 1.0f));
        }
        else
        {
            string json_text = www.text.Trim();
            if (json_text == "null")
            {
                Debuger.Log("www.text:1111111111 " + www.text);
                // With only the two header rows, an empty reply means there is no content at all.
                if(_data.Count == 2)
                {
                    MainUI.instance.wrong_code_image.SetActive(true);
                }
                //note no more product , when drag ended 
                else
                {
                    // Example: Count 20 gives index_end 18; with EndDataIndex 19, 18 <= 18, so the
                    // flag is set.
                    index_end = _data.Count - 2;
                    Debuger.Log("scroller.EndDataIndex: " + scroller.EndDataIndex + " , index_end : " + index_end);
                    if(index_end <= scroller.EndDataIndex-1)
                    {
                        note_no_more_product = true;
                    }
                }
            }
            else
            {
                Debuger.Log("start de parse json!");
                yield return StartCoroutine(JsonParse.GetFurnitureSuitDataFromUrl(_data, json_text, scroller,true));
                // Re-derives index_end from what was actually appended, which can be fewer entries
                // than were requested.
                index_end = _data.Count - 2;
                Debuger.Log("index_end is " + index_end);
            }
        }
        www.Dispose();
        currentDownloadState = DownloadState.NotStart;

    }


    //多类型CellView Demo 开始

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }
    /// <summary>
    /// Furniture suits are 420, the middle buttons 103 and the banner 487; products, pictures and
    /// any other type fall back to 260.
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        //when the object of _data[dataIndex] is the data of FurnitureSuit,420
        if (_data[dataIndex] is FurnitureSuitData) {
            return 420;
        }
        else if (_data[dataIndex] is MiddleBtnBgData)
        {
            return 103;
        }
        else if (_data[dataIndex] is ScrHotBannerData)
        {
            return 487;
        }
        return 260f;
    }

    /// <summary>
    /// Chooses the prefab by entry type, and any unmatched type uses the furniture-suit prefab.
    /// Picture and product cells hide their seSelectBtn, and their names carry the item name for
    /// the hierarchy.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        CellView cellView ;

        if (_data[dataIndex] is PictureData)
        {
            cellView = scroller.GetCellView(pictureCellViewPrefab) as CellPictureSearch;
            CellPictureSearch _cell = cellView as CellPictureSearch;
            _cell.seSelectBtn.gameObject.SetActive(false);
            cellView.name = "[Picture] " + ((_data[dataIndex] as PictureData).para.pictureName);
        }
        else if(_data[dataIndex] is ProductData){
            cellView = scroller.GetCellView(productCellViewPrefab) as CellProductSearch;
            CellProductSearch _cell = cellView as CellProductSearch;
            _cell.seSelectBtn.gameObject.SetActive(false);
            cellView.name = "[Product] " + ((_data[dataIndex] as ProductData).para.product_name);
        }
        else if (_data[dataIndex] is MiddleBtnBgData)
        {
            cellView = scroller.GetCellView(MiddleBtnPrefab) as MiddleBtnBg;
        }
        else if (_data[dataIndex] is ScrHotBannerData)
        {
            cellView = scroller.GetCellView(ScroHotbannerPrefab) as ScrHotBannerBg;
        }
        else{
            cellView = scroller.GetCellView(furnitureSuitPrefab) as CellFurnitureSuit;
            
        }
        
        // Binding happens on every call because the scroller recycles views between rows.
        cellView.SetData(_data[dataIndex]);
        return cellView;
    }
}


/// <summary>
/// Plain field container. The three-argument constructor fills only the name, description and icon
/// URL and leaves the other fields null.
/// </summary>
public class FurnitureSuitPara
{
    public string productCode;
    public string productName;  
    public string productDescribe;  
    public string productIcon_url;
    public string productAddress;
    public string productPhone;
    public string productMobile;
    public string productSeller;

    public FurnitureSuitPara(string _productName,
         string _productDescribe, string _productIcon_url)
    {
        this.productName = _productName;
        this.productDescribe = _productDescribe;
        this.productIcon_url = _productIcon_url;
    }

    public FurnitureSuitPara()
    {
    }
}
