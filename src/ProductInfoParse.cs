/*
 * Turns a scanned QR string or a typed code into a server request URL, downloads the JSON reply
 * with WWW coroutines, maps its "data" object onto a ProductPara or PicturePara and opens the
 * matching detail screen. ProductInfoParseFromURL and ProductInfoParseFromCode set parseState to
 * Parsing before starting a download coroutine. That coroutine calls the detail view's Init only
 * while parseState is still Parsing, and sets Parsed when it ends. On error replies it shows a
 * short message through MainUI, restarts QR decoding through continueScan and usually raises
 * onParseError. Click, favorite and unfavorite reports go through separate coroutines, and
 * click_product_dict throttles repeated click reports.
 */
using System;
using lanravan;
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

/// <summary>
/// this class Query the products info from internet and get parsed json file 
/// </summary>
public class ProductInfoParse : MonoBehaviour {
    /// <summary>
    /// Raised when the reply carries a code other than "0", and on a network failure of the picture
    /// download; the product download's network failure and a literal "null" reply do not raise it.
    /// </summary>
    public static event Action onParseError;
	public string parse_error_str = string.Empty;

	/// <summary>
	/// Singleton assigned in Awake; if several instances awake, the last one wins.
	/// </summary>
	public static ProductInfoParse instance;

	/// <summary>
	/// Product id mapped to the time of its last successful click report in this session; created
	/// lazily and pruned by cleanClickProductDict once it reaches 50 entries.
	/// </summary>
	public Dictionary<string,DateTime> click_product_dict;

	/// <summary>
	/// Parsing while a request is pending; the download coroutines read it to decide whether to
	/// hand the parsed data to the detail view.
	/// </summary>
	public ParseStateEnum parseState;
	public ParseErrorEnum parseError;

    // Use this for initialization
	void Awake(){
		instance = this;
	}

    public static ProductPara parseJsonToProductPara(String _json)
    {
        return null;
    }
     
	/// <summary>
	/// Takes the id after the last '#' of the QR text and builds the info URL; the device id
	/// argument never reaches the URL.
	/// </summary>
	public static String getProductJsonFileUrl(String _qr_url, String _device_id="deviceidtest")
    {
        return getProductInfoFromid(getProductIdfromUrl(_qr_url), _device_id);
    }


    /// <summary>
    /// This function returns the product info url for the given product id.
    /// </summary>
    /// <param name="_product_id"></param>
    /// <param name="_device_id"></param>
    /// <returns></returns>
    public static String getProductInfoFromid(String _product_id, String _device_id="deviceidtest") {
		// Caches the device identifier in PlayerPrefs under "deviceid" and keeps its first 10
		// characters, so the stored identifier must be at least 10 characters long; the returned
		// URL is built only from the product id.
		if(PlayerPrefs.HasKey("deviceid"))
		{
			_device_id = PlayerPrefs.GetString("deviceid").Substring(0,10);
		}
		else
		{
			String tm_deviceid = SystemInfo.deviceUniqueIdentifier;
			if( tm_deviceid != null)
			{
				PlayerPrefs.SetString("deviceid",tm_deviceid);
				_device_id = tm_deviceid.Substring(0,10);
			}	
		}
        // For example, id "A123" gives the base URL followed by "code=A123".
        string _url = StaticFunctionList.getBaseProductInfoJsonURL() + "code=" + _product_id;
        Debuger.Log("Product Url : "+_url);

		return _url;
    }

    /// <summary>
    /// Downloads the picture info from the given url and displays it in the picture details UI
    /// </summary>
    /// <param name="_url">the picture info url</param>
    /// <returns></returns>
    private IEnumerator getPictureInfoAndDisplayWithPictureDetailsUI(String _url)
    {
		// Handles five outcomes after the download: a network error, a literal "null" body, code
		// "0" (success), code "4", and any other code.
		Debuger.Log("url=====>"+_url);
        WWW json = new WWW(_url);
        // Yielding the WWW object suspends the coroutine until the download finishes.
        yield return json;

		Debuger.Log(json.text + "json.text");

        if (json.error == null)
        {
			
			// Trimming lets a body such as " null\n" still match the literal "null" check.
			string str_json = json.text.Trim();
			if(str_json=="null"){
				// For a "null" reply, the 1-second message and the resumed scan happen only when
				// MainUI exists.
				if(MainUI.instance!=null){
					MainUI.instance.Wrong_code_newsText.text = "产品信息错误 ！";
					MainUI.instance.Wrong_code_news.SetActive(true);
					yield return new WaitForSeconds (1f);
					MainUI.instance.Wrong_code_news.SetActive(false);
					continueScan();
				}
			}else{
			JsonData jd1 = JsonMapper.ToObject(str_json);
			// The reply must contain a "code" key; "0" means success and "data" holds the picture
			// fields.
			if (jd1["code"].ToString().Equals("0"))
            {


                Debuger.Log(jd1["code"]);
				Debuger.Log(jd1["message"]);
				Debuger.Log(jd1["data"]);
				JsonData jd = jd1["data"];
				Debuger.Log("解析壁画");
                PicturePara para = new PicturePara();
				// getJsonData returns null for a missing key, so absent fields stay null.
				para.seller = StaticFunctionList.getJsonData(jd, "sellerName");
				para.store_phone = StaticFunctionList.getJsonData(jd, "sellerPhone");
				para.store_mobile = StaticFunctionList.getJsonData(jd, "sellerMobile");
				para.storeAddress = StaticFunctionList.getJsonData(jd, "sellerAddress");
				para.pictureName = StaticFunctionList.getJsonData(jd, "pictureName");
				para.pictureId = StaticFunctionList.getJsonData(jd, "pictureCode");
				para.description = StaticFunctionList.getJsonData(jd, "description");
				para.pictureUrl = StaticFunctionList.getJsonData(jd,"pictureUrl");
				para.picturebannerImage = StaticFunctionList.getJsonData(jd,"bannerImage");

				
				// Falls back to "banner_img" when "bannerImage" is absent.
				if(para.picturebannerImage == null){
					para.picturebannerImage = StaticFunctionList.getJsonData(jd,"banner_img");	
				}
				para.pictureIcon = StaticFunctionList.getJsonData(jd,"pictureIcon");
				para.style = StaticFunctionList.getJsonData(jd,"style");
				para.picture_material = StaticFunctionList.getJsonData(jd,"productMaterial");
				para.shape = StaticFunctionList.getJsonData(jd,"shape");
				// Numbers arrive as strings; int.Parse runs only when the key exists, and a
				// non-integer value such as "12.5" throws.
				if(StaticFunctionList.getJsonData(jd,"pictureWidth")!=null){
					para.pictureWidth = int.Parse(StaticFunctionList.getJsonData(jd,"pictureWidth"));
				}
				if(StaticFunctionList.getJsonData(jd,"pictureHeight")!=null){
					para.pictureHeight = int.Parse(StaticFunctionList.getJsonData(jd,"pictureHeight"));
				}
				if(StaticFunctionList.getJsonData(jd,"favorite")!=null){
					para.favorite = int.Parse(StaticFunctionList.getJsonData(jd,"favorite"));
				}
				// getBoolJsonData gives true only for "true" or "True"; a missing key or other
				// text gives false.
				if(StaticFunctionList.getBoolJsonData(jd, "hasPictureFrame"))
				{
					para.hasPictureFrame = true;
				}else{
					para.hasPictureFrame = false;
				}
				para.status = StaticFunctionList.getJsonData(jd,"status");


				if(StaticFunctionList.getBoolJsonData(jd,"isdelete"))
				{
					para.isOutOfStock = true;
				}else{
					para.isOutOfStock = false;
				}
				
				// frameList is read as a single object whose keys hold the frame code, URL and
				// sizes.
				if(StaticFunctionList.getJsonData(jd,"frameList")!=null){
					JsonData jd2 = jd["frameList"];
					para.pictureFrameCode = StaticFunctionList.getJsonData(jd2,"pictureFrameCode");
					para.pictureFrameUrl = StaticFunctionList.getJsonData(jd2,"pictureFrameUrl");
					string _width = StaticFunctionList.getJsonData(jd2,"frameWidth");

					// A size may be a range such as "30~45", in which case the last part is kept
					// (45f); a missing size gives 0.
					if(_width==null){
						para.frameWidth = 0;
					}else{
						if(_width.Contains("~")){
							string[] strlist = _width.Split('~');
							para.frameWidth = float.Parse(strlist[strlist.Length-1]);
						}else{
							para.frameWidth = float.Parse(_width);
						}
					}

					_width = StaticFunctionList.getJsonData(jd2,"frameHeight");

					if(_width==null){
						para.frameHeight = 0;
					}else{
						if(_width.Contains("~")){
							string[] strlist = _width.Split('~');
							para.frameHeight = float.Parse(strlist[strlist.Length-1]);
						}else{
							para.frameHeight = float.Parse(_width);
						}
					}

				}

				// Brings the detail screen forward, then lets one frame pass before the registered
				// pictureScan view is looked up.
				UIManager.Instance.SetInterfaceForward(MainUI.instance.Picture_Detail_UI, false);
                yield return new WaitForEndOfFrame();

                Debuger.Log("壁画解析完毕");
				if (PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureScan] != null)
                {
					MainUI.instance.setNoteNews(false);
					// Setting NotStart before Init means a second coroutine finishing later finds
					// the state is no longer Parsing and skips Init.
					if (this.parseState == ParseStateEnum.Parsing)
					{
						this.parseState = ParseStateEnum.NotStart;
						PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureScan].Init(para);
					}

                }
                else
                {
					MainUI.instance.setNoteNews(false);
					this.parseState = ParseStateEnum.NotStart;
				}
            }
            else if(jd1["code"].ToString().Equals("4"))
			{
					// Code "4" marks an item taken off sale.
					string _notes = "商品已经下架，请联系商家处理！";
					// The message coroutine is started without waiting, so scanning resumes at
					// once; the product path yields on it instead.
					StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _notes, 1f));
					continueScan();
					if (onParseError!=null)
					{
						onParseError();
					}
			}
            else
            {
					// Any other code shows a message chosen by the current UI.
					displayParseError();
					continueScan();
					if (onParseError!=null)
					{
						onParseError();
					}

            }
            }
        }
        else
        {
			// Network failure: a message is shown, scanning resumes and onParseError fires.
			string _notes = "请检查网络";
			StartCoroutine (MainUI.instance.SetObjFalse (MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _notes, 1f));
			continueScan();
			if (onParseError!=null)
			{
				onParseError();
			}
			Debuger.Log("Get Product Json file Error:请检查网络11111111111111111111111 " + json.error);
        }
		
		json.Dispose();//release memory
		// Every path that reaches here, success included, leaves parseState as Parsed.
		this.parseState = ParseStateEnum.Parsed;
		yield return new WaitForEndOfFrame();
        yield break;
    }

    /// <summary>
    /// Downloads the product info from the given url and displays it in the product details UI
    /// </summary>
    /// <param name="_url">the product info url</param>
    /// <returns></returns>
    private IEnumerator getProductInfoAndDisplayWithProductDetailsUI(String _url)
    {
		// Same outcome structure as the picture path, mapped onto ProductPara and the product
		// detail screen; used by both ProductInfoParseFromURL and ProductInfoParseFromCode.
		Debuger.Log("getProductInfo: url: "+ _url);
        WWW json = new WWW(_url);
        yield return json;

		Debuger.Log(json.text + "json.text");

        if (json.error == null)
        {
			string str_json = json.text.Trim();
			if(str_json=="null"){
				if(MainUI.instance!=null){
					MainUI.instance.Wrong_code_newsText.text = "产品信息错误 ！";
					MainUI.instance.Wrong_code_news.SetActive(true);
					yield return new WaitForSeconds (1f);
					MainUI.instance.Wrong_code_news.SetActive(false);
					continueScan();
				}
			}else{
				JsonData jd1 = JsonMapper.ToObject(str_json);
	            if (jd1["code"].ToString().Equals("0"))
				{
					JsonData jd = jd1["data"];
	                ProductPara para = new ProductPara();
					para.product_id = StaticFunctionList.getJsonData(jd,"productCode");
					para.seller = StaticFunctionList.getJsonData(jd,"sellerName");
					para.product_name = StaticFunctionList.getJsonData(jd,"productName");
					para.storeAddress = StaticFunctionList.getJsonData(jd,"sellerAddress");
					para.brand_icon_url = StaticFunctionList.getJsonData(jd,"storeLogo");
					// Falls back to "sellerLogo" when "storeLogo" is absent.
					if(para.brand_icon_url == null){
						para.brand_icon_url = StaticFunctionList.getJsonData(jd,"sellerLogo");	
					}
					para.status = StaticFunctionList.getJsonData(jd,"status");
					para.store_phone = StaticFunctionList.getJsonData(jd,"sellerPhone");
					para.store_mobile = StaticFunctionList.getJsonData(jd,"sellerMobile");
					para.product_material = StaticFunctionList.getJsonData(jd,"productMaterial");
					para.product_type = StaticFunctionList.getJsonData(jd,"marque");
					para.productbannerImage = StaticFunctionList.getJsonData(jd,"bannerImage");

					if(para.productbannerImage == null){
						para.productbannerImage = StaticFunctionList.getJsonData(jd,"banner_img");	
					}

					// Each size and the like count are parsed only when present; a non-integer
					// string throws.
					if(StaticFunctionList.getJsonData(jd,"productLength")!=null){
						para.product_length = int.Parse(StaticFunctionList.getJsonData(jd,"productLength"));
					}
					if(StaticFunctionList.getJsonData(jd,"productWidth")!=null){
						para.product_width = int.Parse(StaticFunctionList.getJsonData(jd,"productWidth"));
					}
					if(StaticFunctionList.getJsonData(jd,"productHeight")!=null){
						para.product_height = int.Parse(StaticFunctionList.getJsonData(jd,"productHeight"));
					}
					if(StaticFunctionList.getJsonData(jd,"favorite")!=null){
						para.likeNum = int.Parse(StaticFunctionList.getJsonData(jd,"favorite"));
					}
					para.icon_url = StaticFunctionList.getJsonData(jd,"productIcon");
					para.product_description = StaticFunctionList.getJsonData(jd,"productDescript");
					// MinValue makes the elapsed time in addClickNum very large, so a product with
					// no recorded click passes that check.
					para.last_visit_time = DateTime.MinValue;//这个属性已经放在数据库中保存，这边及时没有数据也要设置为最小

					if(StaticFunctionList.getBoolJsonData(jd,"isdelete")){
						para.isOutOfStock = true;
					}else{
						para.isOutOfStock = false;
					}
					// modelName is read only when both "hasRealView" and "hasComplete" are true.
					if(StaticFunctionList.getBoolJsonData(jd, "hasRealView")){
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

					UIManager.Instance.SetInterfaceForward(MainUI.instance.Product_Detail_UI, false);
					yield return new WaitForEndOfFrame();

					if (ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan] != null)
	                {
						Debuger.Log("EscapeButtonManagement.currentUI: "+ EscapeButtonManagement.currentUI);
						MainUI.instance.setNoteNews(false);
						// Init runs only while this request is still marked Parsing.
						if (this.parseState == ParseStateEnum.Parsing)
						{
							this.parseState = ParseStateEnum.NotStart;
							ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan].Init(para);

						}
					}
	                else
					{
						MainUI.instance.setNoteNews(false);
						this.parseState = ParseStateEnum.NotStart;
					}

	            }
	            else if(jd1["code"].ToString().Equals("4"))
				{
					//第一次判断商品是否已经过期（下架）
					string _notes = "商品已经下架，请联系商家处理！";
					// Waits for the message coroutine, given 1 second, before scanning resumes.
					yield return StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _notes, 1f));
					continueScan();
					if (onParseError!=null)
					{
						onParseError();
					}

				}
				else
				{
					// Unknown codes show a message chosen by the current UI, then resume scanning.
					displayParseError();
					continueScan();
					if (onParseError!=null)
						onParseError();

	            }
			}
        }
        else
        {
			// Network failure here shows a message and resumes scanning but does not raise
			// onParseError.
			string _notes = "请扫描正确的二维码或者检查网络";
			yield return StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _notes,1f));
			continueScan();
			Debuger.Log("Get Product Json file Error:请检查网络11111111111111111111111 " + json.error);
        }
		
		json.Dispose();//release memory
		this.parseState = ParseStateEnum.Parsed;
		yield return new WaitForEndOfFrame();
        yield break;
    }

    public void displayParseError()
    {

		String notes;
		// The scan screen and the main screen (typed code) get different messages; any other UI
		// shows nothing.
		if (EscapeButtonManagement.currentUI == UIStateEnum.ScanUI)
        {
			notes = "请扫描正确的商品二维码";
			StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, notes,1f));
        }
        else
        {
	        if (EscapeButtonManagement.currentUI == UIStateEnum.MainUI)
			{
				notes = "请输入正确的商品识别码";
				StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, notes,1f));
	        }
        }
    }



	public void continueScan()
	{
		// Restarts QR decoding only when a decoder instance exists.
		if(BarCodeDecoder.instance!=null)
		{
			BarCodeDecoder.instance.startDecodeQR();
		}
	}

	public void addFavoriteState(bool _addfav, ProductPara _para)
	{
		if (_addfav)
		{
			// Coroutines are started by name with one argument, so these strings must match the
			// method names.
			StartCoroutine("setFavoriteState", _para);
		}
		else
		{
			StartCoroutine("removeFavoriteState", _para);
		}
	}

	public void addPictureFavoriteState(bool _addfav, PicturePara _para)
	{
		// Only adding is handled; passing false does nothing.
		if (_addfav)
		{
			StartCoroutine("setPictureFavoriteState", _para);
		}
	}

	public void addClickNum(ProductPara _para)
	{
		if (click_product_dict==null)
		{
			click_product_dict = new Dictionary<string, DateTime>();
		}
		// Throttling: a product seen this session is checked against its last report time,
		// otherwise against the stored last_visit_time. For example, with an interval of 30
		// minutes, a report 10 minutes ago skips the request and one 31 minutes ago sends it.
		// product_id must be non-null for the dictionary lookups.
		if (click_product_dict.ContainsKey(_para.product_id))
		{
			var _interval = DateTime.Now-click_product_dict[_para.product_id];
			double _interv = _interval.TotalMinutes;
			if (_interv <=StaticFunctionList.getIntervalByMin())
			{
				return;
			}
		}
		else
		{
			var _interval = DateTime.Now-_para.last_visit_time;
			double _interv = _interval.TotalMinutes;
			if (_interv <=StaticFunctionList.getIntervalByMin())
			{
				return;
			}
		}
		StartCoroutine(addClickNumService(_para));
	}


	IEnumerator addClickNumService(ProductPara _para)
	{
		String _url = StaticFunctionList.getClickUrl();

		// URL is the click base followed by the product code and the device id as userCode.
		_url += "code="+_para.product_id+"&userCode="+StaticFunctionList.getDeviceUniqueId();
		Debuger.Log(("addClickNumService _url:1111111111111========    "+_url));

		WWW www = new WWW(_url);
		yield return www;
		// State changes only on success, so a failed report leaves the timestamps unchanged and
		// the next click tries again.
		if (www.error == null)
		{

			www.Dispose();
			if (DBManager.instance != null)
			{
				_para.last_visit_time = System.DateTime.Now;
				DBManager.instance.updateProductInfo(_para);
			}
			if (click_product_dict==null)
			{
				click_product_dict = new Dictionary<string, DateTime>();
			}
			// An existing key only has its time refreshed; pruning is considered only when a new
			// key is added.
			if (click_product_dict.ContainsKey(_para.product_id))
			{
				click_product_dict[_para.product_id]= DateTime.Now;
			}
			else
			{
				click_product_dict.Add(_para.product_id,DateTime.Now);
				int _count = click_product_dict.Count;
				// At 50 or more entries, entries at least one interval old are removed before the
				// coroutine ends.
				if (_count >=50)
				{
					yield return StartCoroutine(cleanClickProductDict());
				}
			}
		}
		else
		{
			www.Dispose();
		}
	}

	/// <summary>
	/// Picture counterpart: updates and stores last_visit_time but does not touch
	/// click_product_dict.
	/// </summary>
	IEnumerator addClickNumService(PicturePara _para)
	{
		String _url = StaticFunctionList.getClickUrl();

		_url += "code="+_para.pictureId+"&userCode="+StaticFunctionList.getDeviceUniqueId();
		Debuger.Log(("addClickNumService picture _url:1111111111111========    "+_url));

		WWW www = new WWW(_url);
		yield return www;
		if (www.error == null)
		{
			www.Dispose();
			if (DBManager.instance != null)
			{
				_para.last_visit_time = System.DateTime.Now;
				DBManager.instance.updatePictureInfo(_para);
			}
		}
		else
		{
			www.Dispose();
		}
	}

	IEnumerator removeFavoriteState(ProductPara _para)
	{
		String _url = StaticFunctionList.getFavoriteChangeBaseUrl();
		// Unfavorite requests add the "removefavorite" path, the raw device identifier and a
		// TokenCreator token; on success customer_like becomes 0 and is stored.
		_url += "removefavorite?all=1&";
		_url += "code="+_para.product_id+"&userCode="+SystemInfo.deviceUniqueIdentifier+"&token="+TokenCreator.createToken(StaticFunctionList.getDeviceUniqueId());

		WWW www = new WWW(_url);
		yield return www;
		if (www.error == null)
		{

			www.Dispose();
			if (DBManager.instance != null)
			{
				_para.customer_like=0;
				DBManager.instance.updateProductInfo(_para);
			}
		}
		else
		{
			www.Dispose();
		}
	}

	IEnumerator setFavoriteState(ProductPara _para)
	{
		String _url = StaticFunctionList.getFavoriteChangeBaseUrl();
		// Favorite requests carry only the code and "all=1"; on success customer_like becomes 1
		// and is stored.
		_url += "code="+_para.product_id+"&all=1";
		Debuger.Log("save ProductPara: Product: "+_para.product_id+",URL: "+_url);

		WWW www = new WWW(_url);
		yield return www;
		if (www.error == null)
		{

			www.Dispose();
			if (DBManager.instance != null)
			{
				_para.customer_like=1;
				DBManager.instance.updateProductInfo(_para);
			}
		}
		else
		{
			Debuger.Log("add favorite error: "+www.error);
			www.Dispose();
		}
	}

	IEnumerator setPictureFavoriteState(PicturePara _para)
	{
		String _url = StaticFunctionList.getFavoriteChangeBaseUrl();
		// Same as setFavoriteState, but for a picture id, stored through updatePictureInfo.
		_url += "code="+_para.pictureId+"&all=1";
		Debuger.Log("save PicturePara: Picture :"+_para.pictureId+",URL: "+_url);

		WWW www = new WWW(_url);
		yield return www;
		if (www.error == null)
		{

			www.Dispose();
			if (DBManager.instance != null)
			{
				_para.customer_like=1;
				DBManager.instance.updatePictureInfo(_para);
			}
		}
		else
		{
			Debuger.Log("add favorite error: "+www.error);
			www.Dispose();
		}
	}




	IEnumerator cleanClickProductDict()
	{
		if (this.click_product_dict!=null)
		{
			// Keys are copied into a list first, because removing from the dictionary while
			// enumerating its Keys would throw.
			List<string> paras = new List<string>(this.click_product_dict.Keys);
			int _length = paras.Count;
			for (int i = 0; i < _length; i++)
			{
				if (this.click_product_dict.ContainsKey(paras[i]))
				{
					var _interval = DateTime.Now-this.click_product_dict[paras[i]];
					double _interv = _interval.TotalMinutes;
					// Entries whose age is at least the interval are dropped, e.g. with 30
					// minutes, an entry 45 minutes old goes and one 5 minutes old stays.
					if (_interv >=StaticFunctionList.getIntervalByMin())
					{
						this.click_product_dict.Remove(paras[i]);
					}
				}

			}
		}
		// All work is done in one pass; the single yield only ends the coroutine.
		yield return null;
	}

	public static bool getBoolJsonData(JsonData _json, String _key)
	{
		String tm_str = null;
		// Returns false for a missing key; after trimming, only "true" or "True" count, so "TRUE"
		// or "1" give false.
		if(_json.Keys.Contains(_key))
		{
			tm_str =_json[_key].ToString().Trim();
		}else{
			return false;
		}
		if(tm_str == "true"||tm_str == "True")
			return true;
		else
			return false;
	}

	public static String getJsonData(JsonData _json, String _key)
	{
		// Gives the value as trimmed text, or null when the key is missing.
		if(_json.Keys.Contains(_key))
		{
			return _json[_key].ToString().Trim();
		}
		else
		{
			return null;
		}
	}

	public static String getProductIdfromUrl( String _qr_url)
	{
		// Returns null unless the text contains pid_key; otherwise it returns the part after the
		// last '#', e.g. "...#P001" gives "P001". Split always returns at least one element, so
		// text without '#' comes back whole.
		if(!_qr_url.Contains( StaticFunctionList.pid_key))
			return null;
		_qr_url = _qr_url.Trim();

		string[] strlist = _qr_url.Split('#');
		
		if(strlist.Length > 0)
			return strlist[strlist.Length-1];
		return null;
	}


	    
	    
    public static ProductInfo getProductInfoFromJson(String _json)
    {
        ProductInfo productinfo = new ProductInfo();
        return productinfo;
    }
	public void ProductInfoParseFromURL(string _url)
	{
		// Dispatch order: product_key first, then picture_key, then any '#' as a product; text
		// with both keys goes to the product path. If pid_key is absent the id is null and the URL
		// ends in "code=".
		parseState = ParseStateEnum.Parsing;
		String parse_url = null;
		if (_url.Contains(StaticFunctionList.product_key))
		{
			parse_url = StaticFunctionList.getBaseProductInfoJsonURL()+"code="+getProductIdfromUrl(_url);

			StartCoroutine(getProductInfoAndDisplayWithProductDetailsUI(parse_url));
		}
		else
		{
			if (_url.Contains(StaticFunctionList.picture_key))
			{
				parse_url = StaticFunctionList.getBasePictureInfoJsonURL()+"code="+getProductIdfromUrl(_url);
				StartCoroutine(getPictureInfoAndDisplayWithPictureDetailsUI(parse_url));
			}
			else
			{
				if (_url.Contains("#"))
				{
					parse_url = StaticFunctionList.getBaseProductInfoJsonURL()+"code="+getProductIdfromUrl(_url);

					StartCoroutine(getProductInfoAndDisplayWithProductDetailsUI(parse_url));
				}
				else
				{
					String notes = "请扫描正确的二维码!";
					if (MainUI.instance!=null)
					{
						StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,MainUI.instance.Wrong_code_newsText,notes, 1.0f));
					}
					// Rejected text resets the state at once, so no coroutine is left to reset it
					// later.
					parseState = ParseStateEnum.NotStart;
					return;
				}
			}
		}

	}

	public void ProductInfoParseFromCode(string _code)
	{
		Debuger.Log("ProductInfoParseFromCode: "+_code);
		parseState = ParseStateEnum.Parsing;
		// A typed code always takes the product path.
		String parse_url = ProductInfoParse.getProductInfoFromid(_code, "deviceidtest");
		// This processing note is hidden by setNoteNews(false) when the detail data is handled.
		MainUI.instance.setNoteNews(true, "正在处理中......");
		StartCoroutine(getProductInfoAndDisplayWithProductDetailsUI(parse_url));
	}

}
