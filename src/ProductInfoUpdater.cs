/*
 * Refreshes a ProductPara from the server when its pre_refresh_time is older than the refresh
 * interval. It copies contact, like-count and real-view fields, writes the para through DBManager
 * and re-inits ProductDetails when the caller asked for list details. refreshProductInfo stores
 * the target interface in a field, and the coroutine copies it before its first yield.
 */
using System;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using LitJson;
using UnityEngine;
using System.Collections;


public class ProductInfoUpdater:MonoBehaviour
{
	public static ProductInfoUpdater instance;
	void Awake()
	{
		instance= this;
	}
	void Start () {
	}
	UpdateInterfaceEnum currentUpdateInterface;
	GameObject refresh_ui;
	void Update () {

	}
	public void refreshProductInfo(ProductPara _para, GameObject _obj, UpdateInterfaceEnum _enum)
	{
		// Skips the request while the elapsed minutes are within getRefreshTimeInterval, e.g. with
		// an interval of 10, a refresh 4 minutes old returns here.
		TimeSpan _interval = DateTime.Now-_para.pre_refresh_time;
		double _interv = _interval.TotalMinutes;
		if (_interv <=StaticFunctionList.getRefreshTimeInterval())
		{
			return;
		}
		this.currentUpdateInterface = _enum;
		this.refresh_ui =_obj;

		// Started by name with one argument; the field copy at the start of the coroutine runs
		// during this call.
		this.StartCoroutine("refreshProductInfoThread",_para);
	}


	public IEnumerator refreshProductInfoThread(ProductPara para)
	{

		UpdateInterfaceEnum _update_interface = currentUpdateInterface;
		String _url = ProductInfoParse.getProductInfoFromid(para.product_id);
		WWW json= new WWW( _url);
		yield return json;


		
		if (json.error == null)
		{

			String str_json = json.text.Trim();
			JsonData jd1 = JsonMapper.ToObject(str_json);
			// Only code "0" updates fields; a network error or another code still stores the para
			// unchanged and re-inits the view.
			if (jd1["code"].ToString().Equals("0"))
			{
				JsonData jd = jd1["data"];
				para.store_phone =StaticFunctionList.getJsonData(jd,"storePhone") ;
				para.storeAddress = StaticFunctionList.getJsonData(jd, "storeAddress");
				// "storeMobile" and "favorite" must be present: the indexer and int.Parse are used
				// here without the null-checking helpers.
				para.store_mobile =jd["storeMobile"].ToString() ;
				para.likeNum =int.Parse( StaticFunctionList.getJsonData(jd,"favorite")) ;
				// The real-view flag here is read from the "hasView" key.
				if(StaticFunctionList.getBoolJsonData(jd,"hasView")){
					para.hasRealView = true;
					if(StaticFunctionList.getBoolJsonData(jd,"hasComplete")){
						para.isRealViewReady = true;
						para.uniquemodelname = StaticFunctionList.getJsonData(jd,"modelName");
					}else{
						para.isRealViewReady = false;
					}
				}else{
					para.hasRealView = false;
					para.isRealViewReady = false;
				}
			}
		}

		json.Dispose();//release memory
		Debuger.Log("========================================================"+para.icon_name);
		if (DBManager.instance != null)
		{
			DBManager.instance.updateProductInfo(para);
		}
		if (_update_interface == UpdateInterfaceEnum.ProductListDetails)
		{
			if (ProductDetails.instance != null)
			{
				ProductDetails.instance.Init(para);
			}
		}
		yield return new WaitForEndOfFrame();
	}

	public void refreshDataToInterface(ProductPara _para)
	{

	}

}
