/*
 * Drives the product and picture search result list. LoadData clears the list and fetches the
 * first range of results from the search URL, and AutoSearch appends the next range when a drag
 * starts near the end of the loaded data. Both coroutines hand the trimmed response to
 * JsonParse.GetProductParaFromJsonStr, which fills _data; a response of the literal text "null"
 * means no results. currentDownloadState keeps a second fetch from starting while one runs, and
 * index_start and index_end hold the requested range. As the scroller's delegate, the class
 * supplies the row count, a fixed row height and a picture or product cell per entry.
 */
using System;
using UnityEngine;


using System.Collections;
using System.Collections.Generic;

using EnhancedScrollerDemos.MultipleCellTypesDemo;
using PelteVio;

using EnhancedUI.EnhancedScroller;

using UnityEngine.UI;



using System.Linq;

using UnityEngine.Networking;


using UnityEngine.Events;

using Object = UnityEngine.Object;
using System.Web;

using UnityEngine.EventSystems;

using DG.Tweening;


public class ProductSearchControl : MonoBehaviour ,IBeginDragHandler, IEndDragHandler, IEnhancedScrollerDelegate {

	public static ProductSearchControl instance;

	public List<EnhancedScrollerDemos.MultipleCellTypesDemo.Data> _data;
	public EnhancedScroller scroller;
	public EnhancedScrollerCellView productCellViewPrefab;
	public EnhancedScrollerCellView pictureCellViewPrefab;
	public Transform ScrollView_Search;
	public RectTransform _content;
	public int cellSize;
	public int cellPadiding;
	/// <summary>
	/// Page size: each AutoSearch asks for 10 more results, and OnValueChange2 fetches when the
	/// last visible row is within 10 of the end of _data.
	/// </summary>
	private int step_num=10;
	private string type;
	private string keyword;
	private DownloadState currentDownloadState;
	private int current_index;
	private int index_start, index_end;
	private Vector2 prePointPos;
	/// <summary>
	/// Set by AutoSearch when the server has no more results and the last loaded row is visible;
	/// OnEndDrag shows the message once and clears it.
	/// </summary>
	private bool note_no_more_product;


	void OnDisable()
	{
		// Clears the in-flight flag on deactivation so a fetch cut off while the panel was hidden
		// does not block the next one.
		currentDownloadState=DownloadState.NotStart;
		MainUI.instance.wrong_code_image.SetActive (false);
	}

	void Start ()
	{
		instance=this;
		_data = new List<EnhancedScrollerDemos.MultipleCellTypesDemo.Data>();
		Debuger.Log("111111");
		scroller.Delegate = this;

		Debuger.Log("#############################################product search controls scroller.Velocity: "+scroller.Velocity);
	}

	public void Reset()
	{
		Debuger.Log("222222");
		_data.Clear ();
		scroller.ReloadData ();
	}

	void OnEnable()
	{
		// _data is still null before Start runs, so the first enable skips the refresh.
		if(_data!=null&&_data.Count!=0)
		{
			scroller.RefreshActiveCellViews ();
		}
	}

	public IEnumerator LoadData(string _type, string _keyword,int _x,int _y)
	{
		currentDownloadState = DownloadState.Downloading;
		index_start = _x;
		index_end=_y;
		_data.Clear ();
		scroller.ReloadData ();
		keyword = _keyword;
		type = _type;
		// Only the keyword is URL-encoded; type and the indices go into the query as they are.
		string trans_keyword = HttpUtility.UrlEncode (_keyword);
		string url = StaticFunctionList.GetSearch_url()+ "type=" + _type + "&keyword=" + trans_keyword + "&from="+_x.ToString()+"&to="+_y.ToString();

		Debuger.Log ("关键词搜索="+url);

		WWW www=new WWW(url);
		yield return www;
		if(www.error!=null)
		{
			Reset ();
			Debuger.Log ("error");
			string info="网络连接错误！";
			StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,MainUI.instance.Wrong_code_newsText,info,1.0f));
		}
		else{
			Debuger.Log ("www.text: "+www.text);
			string json_text=www.text.Trim();
			// The server answers the literal text null when the keyword matches nothing; that case
			// shows wrong_code_image instead of rows.
			if(json_text=="null")
			{
				MainUI.instance.wrong_code_image.SetActive (true);
				Reset ();
			}
			else{
				yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr (_data, json_text,scroller,false));
				// index_end becomes the number of rows actually received, so a first request of
				// 1..10 that returns 7 rows makes the next AutoSearch start at 8.
				index_end=_data.Count;
			}

		}
		www.Dispose ();
		currentDownloadState = DownloadState.NotStart;
	}
	public void OnBeginDrag(PointerEventData eventData)
	{
		// Checks for more data at the start of each drag unless a fetch is running, and remembers
		// where the drag began for OnEndDrag.
		if(currentDownloadState!=DownloadState.Downloading)//不可能同时下载数据
			OnValueChange2();
		prePointPos=eventData.position;
	}
	public void OnEndDrag(PointerEventData eventData)
	{
		string info;
		// A larger y at the end means the pointer moved up the screen, the gesture that pulls
		// later rows into view; the flag is cleared after any drag so the message appears only
		// once.
		if(eventData.position.y>prePointPos.y&&note_no_more_product){
		info="已经没有更多数据了！";
		StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,MainUI.instance.Wrong_code_newsText,info,0.5f));
		}
		note_no_more_product=false;
	}
	public void OnValueChange2()
	{
		if (currentDownloadState == DownloadState.Downloading)
		{
			return;
		}
		if(keyword==null)
		{
			return;
		}
		if (keyword.Trim()==string.Empty)
		{
			return;
		}
		// Example: with 20 rows loaded and EndDataIndex 12, 12+10 > 20, so
		// AutoSearch(index_end+10) runs; with EndDataIndex 5, 15 is not above 20 and nothing is
		// fetched.
		if(scroller.EndDataIndex+step_num>_data.Count)
		{	
			currentDownloadState = DownloadState.Downloading;
			StartCoroutine(AutoSearch(index_end+step_num));
		}
	}

	//搜索商品/图片
	public IEnumerator AutoSearch(int _index)
	{
		// Continues from the last range: with index_end 10 and _index 20, the request is for
		// 11..20.
		index_start=index_end+1;
		index_end=_index;
		string trans_keyword = HttpUtility.UrlEncode (keyword);
		string url = StaticFunctionList.GetSearch_url()+ "type=" + type + "&keyword=" + trans_keyword + "&from="+index_start.ToString()+"&to="+index_end.ToString();

		Debuger.Log("Auto Search URL: "+url);

		Debuger.Log("#################################Auto Search : index_start: "+index_start+" , index_end: "+index_end);
		WWW www=new WWW(url);
		yield return www;
		if(www.error!=null)
		{
			Debuger.Log ("www.error: "+www.error);
			// On a network error the range rolls back to index_start-1, so the next drag requests
			// the same range again.
			index_end=index_start-1;
			string info="网络连接错误！";
			StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,MainUI.instance.Wrong_code_newsText,info,1.0f));
		}
		else{
		Debuger.Log ("www.text: "+www.text);
		string json_text=www.text.Trim();
			if(json_text=="null"){
                // No more results: index_end is pinned to the row count. If nothing was ever
                // loaded, the empty-result image shows; otherwise the flag is set only when the
                // last loaded row is visible, and the +1 offsets the zero-based EndDataIndex.
                index_end=_data.Count;
				Debuger.Log("ProductSearchControl : www.text: "+www.text);
				if(_data.Count==0){MainUI.instance.wrong_code_image.SetActive (true);Reset ();}
				else
				{
					Debuger.Log("scroller.EndDataIndex: "+scroller.EndDataIndex+" , index_end : "+index_end);
					if(index_end<= scroller.EndDataIndex+1){
						note_no_more_product=true;
					}
				}
			}
			else{
				yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr (_data, json_text,scroller,true));
				index_end=_data.Count;
				}

		}
		www.Dispose ();
		currentDownloadState = DownloadState.NotStart;
	}




	//调用Cell Prefab 生成列表控件
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return _data.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// Every row is 298 units tall regardless of dataIndex.
		return 298;
	}

	//设置列表元素
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		CellView cellView;
		// PictureData entries use the picture prefab; every other entry is cast to ProductData and
		// gets the product prefab. The GameObject name records the kind and the title.
		if (_data [dataIndex] is PictureData) {
			cellView =scroller.GetCellView (pictureCellViewPrefab) as CellPictureSearch;
			cellView.name = "[Picture] " + (_data [dataIndex] as PictureData).para.pictureName;
		}
		else{
			cellView = scroller.GetCellView (productCellViewPrefab) as CellProductSearch;
			cellView.name = "[Product] " + (_data [dataIndex] as ProductData).para.product_name;
		}

		cellView.SetData (_data [dataIndex]);
		return cellView;
	}

}
