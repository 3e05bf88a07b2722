/*
 * Drives the store search result list with the same flow as the product search. LoadData clears
 * the list and requests the first range, AutoSearch appends the next one, and
 * JsonParse.GetStoreParaFromUrl fills _data from the trimmed response, with the literal text
 * "null" meaning no results. A new page is requested at the start of a drag when the visible rows
 * come within step_num of both the loaded count and the last requested index. There is no
 * download-state flag, and index_end stays at the requested end instead of the received count.
 * Every row uses one CellStoreSearch prefab sized by cellSize.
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
using DG.Tweening;
using UnityEngine.EventSystems;

public class StoreSearchControl : MonoBehaviour  ,IBeginDragHandler, IEndDragHandler, IEnhancedScrollerDelegate{

	public static StoreSearchControl instance;
	/// <summary>
	/// Created in Start; GetNumberOfCells and Reset use it directly, so both depend on Start having
	/// run.
	/// </summary>
	private List<EnhancedScrollerDemos.MultipleCellTypesDemo.Data> _data;
	public EnhancedScroller scroller;
	public EnhancedScrollerCellView cellPrefab;
	public RectTransform _content;
	public int cellSize;
	public int cellPadiding;
	private int step_num=10;
	private string type;
	private string keyword;
	private int current_index;
	private int index_start, index_end;
	private Vector2 prePointPos;
	/// <summary>
	/// Set by AutoSearch when a later range came back empty while the last row is visible;
	/// OnEndDrag shows the no-more-data message on an upward drag and clears it.
	/// </summary>
	private bool note_no_more_product;
	public void OnDisable()
	{
		// Hides the empty-result image when this panel is deactivated, as happens on a tab switch.
		MainUI.instance.wrong_code_image.SetActive (false);
	}

	void Start () {
		instance=this;
		_data = new List<EnhancedScrollerDemos.MultipleCellTypesDemo.Data>();
		scroller.Delegate = this;
	}

	public void Reset()
	{
		_data.Clear ();
		scroller.ReloadData ();
	}

	public IEnumerator LoadData(string _type, string _keyword,int _x,int _y)
	{
		// index_end keeps the requested end _y even if fewer results arrive, and AutoSearch
		// continues from it.
		index_start = _x;
		index_end=_y;
		_data.Clear ();
		scroller.ReloadData ();
		type = _type;
		keyword = _keyword;
		string trans_keyword = HttpUtility.UrlEncode (_keyword);
		string url = StaticFunctionList.GetSearch_url()+ "type=" + _type + "&keyword=" + trans_keyword + "&from="+_x.ToString()+"&to="+_y.ToString();

		WWW www=new WWW(url);
		Debuger.Log (" store url: "+url);
		yield return www;
		if(www.error!=null)
		{
			Reset ();
			Debuger.Log ("www.error: "+www.error);
			//对话框显示
			string info="网络连接错误！";
			StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,MainUI.instance.Wrong_code_newsText,info,1.0f));
		}
		else{
			Debuger.Log ("www.text: "+www.text);
			string json_str=www.text.Trim();
			if(json_str=="null")
			{
				MainUI.instance.wrong_code_image.SetActive (true);
				Reset ();
			}
			else
			{
				yield return StartCoroutine(JsonParse.GetStoreParaFromUrl (_data,json_str,scroller,false));
			}
		}
		www.Dispose ();
	}

	public IEnumerator AutoSearch(int _index)
	{
		// With index_end 10 and _index 20, the request covers 11..20.
		index_start=index_end+1;
		index_end=_index;
		string trans_keyword = HttpUtility.UrlEncode (keyword);
		string url = StaticFunctionList.Search_url+ "type=" + type + "&keyword=" + trans_keyword + "&from="+index_start.ToString()+"&to="+index_end.ToString();

		WWW www=new WWW(url);
		yield return www;
		if(www.error!=null)
		{
			Debuger.Log("www.error: "+www.error);
			// A network error rolls the range back so the next drag asks for the same results
			// again.
			index_end=index_start-1;
			string info="网络连接错误！";
			StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,MainUI.instance.Wrong_code_newsText,info,1.0f));
		}
		else{
			Debuger.Log("www.text: "+www.text);
			string json_text=www.text.Trim();

            if(json_text=="null"){
						Debuger.Log("www.text:1111111111 "+www.text);
						// An empty answer for a range starting at 1 means the search found
						// nothing. Later ranges roll index_end back one page, clamped at 0 (so 20
						// becomes 10), and flag the end of data when that index is no greater than
						// the last visible row's index.
						if(index_start==1)
						{
							MainUI.instance.wrong_code_image.SetActive(true);
							Reset();
						}
						else{
							if(index_end>=step_num){
								index_end-=step_num;
							}else{
								index_end=0;
							}
							if(index_end<=scroller.EndDataIndex){
								note_no_more_product=true;
							}
						}
            }
            else
            {
				
			yield return StartCoroutine(JsonParse.GetStoreParaFromUrl (_data,json_text,scroller,true));
            }
		}
		www.Dispose ();

		yield return null;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		// Each drag start checks for more data; the position is stored for the direction test in
		// OnEndDrag.
		Debuger.Log("On Value Drag!!!");
		OnValueChange2();
		prePointPos=eventData.position;
		Debuger.Log("Begin Drag Pos: "+prePointPos.ToString());
	}
	public void OnEndDrag(PointerEventData eventData)
	{
		string info;
		if(eventData.position.y>prePointPos.y&&note_no_more_product){
		info="已经没有更多数据了！";
		StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,MainUI.instance.Wrong_code_newsText,info,0.5f));
		}
		note_no_more_product=false;
	}
	public void OnValueChange2()
	{
		Debuger.Log("On StoreSearchControl Value Change!");
		if(keyword==null)
		{
			return;
		}
		if (keyword.Trim()==string.Empty)
		{
			return;
		}
		// Fetches only when EndDataIndex+step_num exceeds both the row count and index_end. With
		// 10 rows, index_end 10 and EndDataIndex 4, 14 > 10 requests 11..20; after that, index_end
		// 20 blocks a repeat until EndDataIndex reaches 11.
		if(_data==null)
		{
			Debuger.Log("_data in StoreSearchControl is null!");
		}
		else if(scroller.EndDataIndex+step_num>_data.Count && scroller.EndDataIndex+step_num>index_end)
		{StartCoroutine(AutoSearch(index_end+step_num));}
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return _data.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// Every row uses the inspector value cellSize.
		return cellSize;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// The single prefab is cast to CellStoreSearch and filled with the row's entry.
		CellStoreSearch cellView = scroller.GetCellView(cellPrefab) as CellStoreSearch;
		cellView.SetData(_data[dataIndex]);
		return cellView;
	}
}
