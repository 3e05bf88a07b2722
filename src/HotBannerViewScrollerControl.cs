/*
 * Runs the auto-rotating banner carousel. It fetches banner entries, wraps at most eight of them
 * as SingleHotBannerData in _data, and serves them to an EnhancedScroller as HotBannerView cells.
 * One indicator dot is created per slide, and the shared colorPoint is reparented onto the current
 * slide's dot. AutoMove advances one slide every three seconds after a first delay. A drag stops
 * it, steps one slide with wrap-around, and restarts it after five seconds. Loading goes through
 * LoadData here, or through Threads.Instance.loadHotBanner when that singleton exists.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class HotBannerViewScrollerControl : MonoBehaviour,IBeginDragHandler,IEndDragHandler,IEnhancedScrollerDelegate
{
    public static HotBannerViewScrollerControl instance;
    [SerializeField]
    private List<GameObject> pointList;
    /// <summary>
    /// Stays null until a successful LoadData, and GetNumberOfCells reports 0 meanwhile.
    /// </summary>
    private SmallList<Data> _data;
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView singleHotBannerViewPrefab;    //HotBannerView
     public HorizontalLayoutGroup pointGroup;
    public GameObject pointPrefab;
    public GameObject colorPoint;
    //加载状态
    public DownloadState loadingState;
    //拖动开始时的位置
    private Vector2 prePointPos;
    //注册一个序号变量
    private int _index;
    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        // The delegate is assigned before loading, so the scroller can query this controller once
        // ReloadData runs.
        scroller.Delegate = this;
        if (Threads.Instance == null)
        {
            //StartCoroutine with return an IEnumerator
            StartCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
        }
        else
        {
            Threads.Instance.loadHotBanner(this);
        }

        //初始化pointList
        pointList = new List<GameObject>();
    }

    public void reloadData()
    {
        if (Threads.Instance == null)
        {
            StopCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
            StartCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
        }
        else
        {
            Threads.Instance.loadHotBanner(this);
        }
    }

    /// <summary>
    /// Adds dots only for slides beyond the existing count and then highlights dot 0. Example: 3
    /// dots and 5 slides add 2 dots. With enough dots already present it returns without moving the
    /// highlight.
    /// </summary>
    public void loadPoints()
    {
        if (_data == null)
        {
            return;
        }
        if (_data.Count == 0)
        {
            return;
        }
        int _length = _data.Count;
        int _point_length = pointList.Count;
        if (_point_length >= _length)
        {
            return;
        }

        for (int i = _point_length; i < _length; i++)
        {
            GameObject _point = Instantiate(pointPrefab);
            _point.transform.SetParent(pointGroup.gameObject.transform);
            // SetParent keeps world scale by default, so the local scale is forced back to 1.
            _point.transform.localScale = new Vector3(1, 1, 1);
            pointList.Add(_point);
        }

        moveColorPoint(0);
    }

    private void moveColorPoint(int index_point)
    {
        // Indexes without a dot are ignored and leave the highlight where it was.
        if(index_point < pointList.Count)
        {
            colorPoint.SetActive(true);
            colorPoint.transform.SetParent(pointList[index_point].transform);
            colorPoint.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

    /// <summary>
    /// Rotation restarts on re-enable only when there is more than one slide. OnDisable stops every
    /// coroutine here, including an unfinished LoadData.
    /// </summary>
    private void OnEnable()
    {
        if(_data != null)
        {

            if(_data.Count > 1)
            {
                StartCoroutine(AutoMove(3.0f));
            }
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        prePointPos = eventData.position;
        //得到当前cell view index 的index
        _index = scroller.StartDataIndex;
        scroller.GetCellViewIndexAtPosition(0.5f);
        // Stops the automatic rotation, and any other coroutine of this component, while the user
        // drags.
        StopAllCoroutines();
    }

    //1.需要获得当前cell view在scroller中的序号
    //2.设置目标，向右滑动时的目标，向左滑动时的目标
    public void OnEndDrag(PointerEventData eventData)
    {
        if (_data == null || _data.Count == 0)
        {
            return;
        }
        // Leftward motion goes to the next slide and rightward to the previous, both wrapping.
        // Example with 5 slides: 4 goes to (4+1)%5 = 0, and 0 goes to (0+5-1)%5 = 4.
        if(eventData.position.x< prePointPos.x)
        {
            //说明向左滑动
            _index = (_index + 1) % _data.Count;
            // Offsets of 0.5 and 0.5 centre the target slide, reached by a 0.5-second linear
            // tween.
            scroller.JumpToDataIndex(_index, 0.5f, 0.5f, false,
                EnhancedScroller.TweenType.linear, 0.5f, null);
        }
        else
        {
            //说明向右滑动
            _index = (_index + _data.Count - 1) % _data.Count;
            scroller.JumpToDataIndex(_index, 0.5f, 0.5f, false,
                 EnhancedScroller.TweenType.linear, 0.5f, null);
        }
        moveColorPoint(_index);
        StartCoroutine(AutoMove(5.0f));
    }

    //move to next every seconds
    private IEnumerator AutoMove(float first_time)
    {

        yield return new WaitForSeconds(first_time);
        // Starts from the slide after the visible one. Example: 3 slides with StartDataIndex 2
        // give 3, which the modulo turns into 0.
        int jump_index = scroller.StartDataIndex+1;
        if (_data != null)
        {

            if (_data.Count == 0)
            {
                yield break;
            }
        }
        else
        {
            yield break;
        }
        while (true)
        {
            // Count is read on every pass, so a reload that changes the slide count is picked up.
            jump_index %= _data.Count;
            scroller.JumpToDataIndex(jump_index, 0.5f, 0.5f, false,
                EnhancedScroller.TweenType.linear, 0.5f, null);
            moveColorPoint(jump_index);
            ++jump_index;
            yield return new WaitForSeconds(3.0f);
            
        }

    }

    


    public IEnumerator LoadData(string url)
    {
        Debuger.Log("load Hot Banner: "+url);
        WWW www = new WWW(url);
        
        yield return www;
        if (www.error != null)
        {
            // On error, existing slides and the running rotation are left untouched.
            loadingState = DownloadState.DownloadError;
            www.Dispose();
            yield break;
        }
        else
        {
            List<Data> data_list = new List<Data>();
            // Parses into a temporary list without a scroller, so the cached slides change only
            // after parsing completes.
            yield return StartCoroutine(JsonParse.GetFurnitureSuitDataFromUrl(data_list, www.text.Trim(), null, false));
            if(_data != null)
            {
                _data.Clear();
            }
            else
            {
                _data = new SmallList<Data>();
            }
            
            // Caps the carousel at eight slides. Example: 11 parsed entries give slides 0..7,
            // while 5 give 5.
            int data_len = 8;
            if (data_list.Count <= 8)
            {
                data_len = data_list.Count;
            }
            for (int i = 0; i < data_len; i++)
            {
                

                SingleHotBannerData datat = new SingleHotBannerData();
                datat._data = data_list[i];
                datat._index = i;
                _data.Add(datat);
            }

            loadPoints();

        }

        www.Dispose();
        loadPoints();

        if (scroller.enabled == false)
        {
            scroller.enabled = true;
        }
        scroller.ReloadData();

        // Stops any running AutoMove before starting a fresh one, so two rotations never run
        // together.
        StopAllCoroutines();
        StartCoroutine(AutoMove(3.0f));

        loadingState = DownloadState.Downloaded;
    }

    //重启HotBanner
    public void NetErrorBannerRefresh()
    {
        if (_data != null)
        {

            if (_data.Count > 1)
            {
                StopAllCoroutines();
                StartCoroutine(AutoMove(3.0f));
            }
        }

        scroller.Delegate = this;
        if (Threads.Instance == null)
        {
            //StartCoroutine with return an IEnumerator
            StartCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
        }
        else
        {
            Threads.Instance.loadHotBanner(this);
        }

    }



    //多类型CellView Demo 开始

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        if(_data == null)
        {
            return 0;
        }
        return _data.Count;
    }
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        if(_data[dataIndex] is HeaderData)
        {
            return 70;
        }
        else if (_data[dataIndex] is SingleHotBannerData) { 
            // Each banner slide is 1080 in the scroll direction; HeaderData is 70 and any other
            // type 90.
            return 1080;
        }

        return 90f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {

        string identifier_str;
        SingleHotBannerData _tempdata = _data[dataIndex] as SingleHotBannerData;
        string _url_string =  string.Empty;
        if (_tempdata._data is ProductData)
        {
            identifier_str = (_tempdata._data as ProductData).para.product_id;
            _url_string =  (_tempdata._data as ProductData).para.productbannerImage;
        }
        else if (_tempdata._data is PictureData)
        {
            identifier_str = (_tempdata._data as PictureData).para.pictureId;
            _url_string = (_tempdata._data as PictureData).para.picturebannerImage;
        }
        else if (_tempdata._data is FurnitureSuitData)
        {
            // Furniture suits and other types get fixed identifier labels, while products and
            // pictures use their own ids.
            identifier_str = "FurnitureSuitData";
        }
        else
        {
            identifier_str = "HotBanner";
        }

        // The cast is needed because SetData must reach HotBannerView's override.
        CellView cellView = scroller.GetCellView(singleHotBannerViewPrefab,identifier_str) as HotBannerView;  //必须转成HotBannerView
        cellView.name = "[HotBannerView]";
        cellView.SetData(_data[dataIndex]);
        return cellView;
    }


    //多类型CellView Demo 结束



}
