using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;  
using System;
using LitJson;

public class StaticFunctionList : MonoBehaviour {
    
	///<summary>
	/// 物体被点中之后的颜色
	/// </summary>
	public static Color selected_object_color = new Color (1.0f, 0.57f, 0.12f, 0.75f);

	/// <summary>
	/// Version code.
	/// </summary>
	public static string VersionCode = "2.25";

	/// <summary>
	/// 使用测试服务器代码
	/// </summary>
	[SerializeField]
	public static bool useTestServer = false;

	private static string test_base_url = "http://newtool.shop.example/";

	private static string base_url = "http://tools.shop.example/";


	/// <summary>
	/// The icon_addr.
	/// </summary>
	public static string icon_addr = "http://assets.shop.example/icon/";


	/// <summary>
	/// The first_time_use key.
	/// </summary>
	public static string first_time_use_key = "first_time_use";

	public static string photo_save_folder = "Galbevel";

	public static string submodelanimation = "submodel";
	
	public static bool Track_Found               = 	false;
	
	public static string LoadingUrl_android      =  "http://tools.shop.example/master/getconfig?os=android";
	
	public static string LoadingUrl_ios          =  "http://tools.shop.example/master/getconfig?os=ios";
	
	public static string UpdateAppUrl            =  string.Empty;
	
	public static string ar_object_tag			 = "arobject";

	/// <summary>
	/// The pid_key.
	/// </summary>
	public static string pid_key = "#";

	public static string picture_key = "picture";
	public static string product_key = "product";

	// motion event
	public enum TouchState
	{
		Null = 0,
		HoverOnDeleteButton,
	}
	
	public static TouchState mTouchState = TouchState.Null;

	//For easy Touch
	public enum EasyTouchState
	{
		Null = 0,
		Drag = 1,
	}
	public static EasyTouchState mEasyTouchState = EasyTouchState.Null;
	
	
	// submodel animation check time interval spanTime and overTime both set as seconds.
	public static float spanTime = 0.1f;
	public static float overTime = 20.0f;
	
	public static string homePageRoll_url = "http://tools.shop.example/master/gethotbannerlist?from=1&to=10";
	public static string funitureSuit_url = "http://tools.shop.example/Master/gethotproductlist?";
	public static string funitureProduct_url = "http://tools.shop.example/master/getfurnituregroup?";
	public static string picturedetail_url = "http://tools.shop.example/master/getpicturedetails?";
	public static string BrandSelect_url = "http://tools.shop.example/master/getsellerlist?";
	public static string BrandProductList_url = "http://tools.shop.example/master/getproductlist?";
	public static string Search_url = "http://tools.shop.example/master/search?";
	public static string AreaSelect_url = "http://tools.shop.example/master/searcharea?";
	public static string sale_advertise_url = string.Empty;

	public static string GetLocalVersionCode()
	{
		return VersionCode;
	}

	public static StaticFunctionList instance;
	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// 返回家具图标的地址
	/// </summary>
	/// <returns></returns>
	public static string getFurnitureIconAddr(string _modelname)
	{
		string tmp = _modelname;
		if (_modelname.StartsWith ("Light"))
		{
			tmp = _modelname.Remove(0, 5);
		}
		else if (_modelname.StartsWith ("light"))
		{
			tmp = _modelname.Remove(0, 5);
		}
		return (icon_addr+tmp.ToLower()+"icon.jpg");
	}

	public static GameObject instantiateModel(AssetBundle mAssetBundle, string modelname)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(mAssetBundle.LoadAsset(modelname));
		return obj;
	}

	public static GameObject cloneModel(GameObject _obj)
	{
		GameObject obj = GameObject.Instantiate(_obj);
		return obj;
	}
	
	public static string getPathFromStreamingAssetPath(string path)
	{
		return "file:///android_asset"+path;
	}

	public static string _base
	{
		get{
			return "http://models.shop.example/";
		}
	}

	public static string  getAbURLForAssetBundle(string model_name)
	{

		return _base +  "android54/"+model_name+".assetBundle";
	}

	public static string Base_url_porduct
	{
		get{
			if(useTestServer)
				return test_base_url + "master/getproduct?";
			else
			{
				if(PlayerPrefs.HasKey("ProductUrl"))
					return PlayerPrefs.GetString("ProductUrl");
				else
				{
					PlayerPrefs.SetString("ProductUrl", "http://tools.shop.example/master/getproduct?");
					return "http://tools.shop.example/master/getproduct?";
				}
			}

		}
	}

	public static string getBaseProductInfoJsonURL()
	{
		return Base_url_porduct;
	}

	public static string getProductInfosPostAddress()
	{
		if(useTestServer)
			return test_base_url + "master/get_collect";
		else
			return "http://tools.shop.example/master/get_collect";

	}

	public static string Base_url_picture {
		get{
			if(useTestServer)
				return test_base_url + "master/getpicturedetails?";
			else
				return "http://tools.shop.example/master/getpicturedetails?";
		}
	}

	public static string getBasePictureInfoJsonURL()
	{
		return Base_url_picture;
	}

	public static string base_url_feedback {
		get
		{
			if(useTestServer)
				return test_base_url + "master/feedback";
			else
			{
				if(PlayerPrefs.HasKey("FeedBackUrl"))
					return PlayerPrefs.GetString("FeedBackUrl");
				else
					return "http://tools.shop.example/master/feedback";
			}
		}
	}

	public static string getFeedbackURL()
	{
		return base_url_feedback;
	}


	/// <summary>
	/// 收藏夹收藏请求的URL
	/// </summary>
	/// <returns></returns>
	public static string getFavoriteChangeBaseUrl()
	{
		if(useTestServer)
			return test_base_url + "master/addfavorite?";
		else
			return "http://tools.shop.example/master/addfavorite?";

	}

	/// <summary>
	/// Gets the directory for photo save and load.
	/// </summary>
	/// <returns>The directory for photo save and load.</returns>
	/// <param name="folder">Folder.</param>
	public static string getDirectoryForPhotoSaveAndLoad(string folder = "Galbevel"){
		
		string picPath = null;

		#if UNITY_ANDROID
		if(Application.platform ==RuntimePlatform.Android){
			string photoPath = "/../../../../DCIM/" + folder  +"/";
			string androidPath = Application.persistentDataPath + photoPath;
			picPath = Path.GetDirectoryName(androidPath );
			return picPath;
		}
        #endif
		return picPath;
	} 

	/// <summary>
	/// Gets the get loading data URL android.
	/// </summary>
	/// <returns>The get loading data URL android.</returns>
	 public static string GetLoadingDataUrl_android(){
		if(useTestServer)
		{
			return "http://assets.shop.example/versionfile/android.txt";
		}
		else
		{
			return LoadingUrl_android;
		}
	}

	/// <summary>
	/// Gets the get loading data URL ios.
	/// </summary>
	/// <returns>The get loading data URL ios.</returns>
	public static string GetLoadingDataUrl_ios(){
		if(useTestServer)
		{
			return "http://assets.shop.example/versionfile/ios.txt";
		}
		else
		{
			return LoadingUrl_ios;
		}
	}

	public static string GetAppUpdateUrl()
	{
		if(useTestServer)
		{
			return test_base_url + "master/version";
		}
		else
		{
			return base_url + "master/version";
		}
	}


	/// <summary>
	/// Sends the view information to server.
	/// </summary>
	public static void sendViewInfoToServer()
	{

	}

	/// <summary>
	/// Gets the device unique identifier.
	/// </summary>
	/// <returns>The device unique identifier.</returns>
	public static string getDeviceUniqueId(){
		if(Application.platform == RuntimePlatform.Android)
			return SystemInfo.deviceUniqueIdentifier;
		return SystemInfo.deviceUniqueIdentifier.Substring(0,32);
	}

	public static string getClickUrl()
	{
		if(useTestServer)
		{
			return test_base_url + "master/clickproduct?";
		}
		else
		{
			return "http://tools.shop.example/master/clickproduct?";
		}
	}

	/// <summary>
	/// Gets the interval by minute.
	/// </summary>
	/// <returns>The interval by minute.</returns>
	public static int getIntervalByMin()
	{
		return 10;
	}

	/// <summary>
	/// Gets the refresh time interval.
	/// </summary>
	/// <returns>The refresh time interval.</returns>
	public static int getRefreshTimeInterval()
	{
		return 1;
	}

	/// <summary>
	/// Destroies the object.
	/// </summary>
	/// <param name="_obj">_obj.</param>
	/// <param name="_time">_time.</param>
	public static void destroyObject(GameObject _obj,float _time)
	{
		DestroyObject(_obj,_time);
	}

	/// <summary>
	/// Gethomes the page roll_URL.
	/// </summary>
	/// <returns>The page roll_URL.</returns>
	public static string GethomePageRoll_url()
	{
		if(useTestServer)
			return test_base_url + "master/gethotbannerlist?from=1&to=10";
		else
			return homePageRoll_url;
	}

	/// <summary>
	/// Getfunituresuit_URL the specified funitureSuit_url.
	/// </summary>
	/// <returns>The funituresuit_URL.</returns>
	public static string Getfunituresuit_url()
	{
		if(useTestServer)
			return test_base_url + "Master/gethotproductlist?";
		else
			return funitureSuit_url;
	}

	/// <summary>
	/// Getfunitures the product.
	/// </summary>
	/// <returns>The funiture product.</returns>
	public static string GetfunitureProduct_url()
	{
		if(useTestServer)
			return test_base_url + "Master/getfurnituregroup?";
		else
			return funitureProduct_url;
	}

	/// <summary>
	/// Gets the picture.
	/// </summary>
	/// <returns>The picture.</returns>
	public static string GetPicture_url()
	{
		if(useTestServer)
			return test_base_url + "master/getpicturedetails?";
		else
			return picturedetail_url;
	}

	/// <summary>
	/// Gets the brand select_url.
	/// </summary>
	/// <returns>The brand select_url.</returns>
	public static string GetBrandSelect_url()
	{
		if(useTestServer)
			return test_base_url + "master/getsellerlist?";
		else
			return BrandSelect_url;
	}

	/// <summary>
	/// Gets the brand product list_url.
	/// </summary>
	/// <returns>The brand product list_url.</returns>
	public static string GetBrandProductList_url()
	{
		if(useTestServer)
			return test_base_url + "master/getproductlist?";
		else
			return BrandProductList_url;
	}

	/// <summary>
	/// Gets the search_URL.
	/// </summary>
	/// <returns>The search_URL.</returns>
	public static string GetSearch_url()
	{
		if(useTestServer)
			return test_base_url + "master/search?";
		else
			return Search_url;
	}

	/// <summary>
	/// Gets the area select_url.
	/// </summary>
	/// <returns>The area select_url.</returns>
	public static string GetAreaSelect_url()
	{
		if(useTestServer)
			return test_base_url + "master/searcharea?";
		else
			return AreaSelect_url;
	}

	/// <summary>
	/// Gets the sale_advertise_url.
	/// </summary>
	/// <returns>The sale_advertise_url.</returns>
	public static string GetSale_advertise_url()
	{
		return sale_advertise_url;
	}


	/// <summary>
	/// Saves the textures.
	/// </summary>
	/// <param name="_tex">_tex.</param>
	/// <param name="iconName">Icon name.</param>
	public static void SaveTextures(Texture2D _tex,string iconName)
	{
		byte[] _bytes=_tex.EncodeToJPG();
		
		File.WriteAllBytes(StaticFunction.GetPersistentDataPath()+iconName+".jpg", _bytes);
	}

	public static Texture2D flipTexture(Texture2D otexture)
	{
		if (otexture == null)
			return null;

		int iwidth = otexture.width;
		int iheight = otexture.height;
		
		Texture2D ntex = new Texture2D (otexture.width, otexture.height);
		for (int i = 0; i < iheight; i++) {
			for (int j = 0; j < iwidth; j++) {
				ntex.SetPixel (j, i, otexture.GetPixel (j, iheight - i - 1));
			}
		}

		return ntex;
	}
	
	public static Texture2D flipTextureRect(Texture2D otexture, Rect rect)
	{
		if (otexture == null)
			return null;
		
		int iwidth = (int) rect.width;
		int iheight = (int) rect.height;
		int x = (int)rect.x;
		int y = (int)rect.y;
		
		Texture2D ntex = new Texture2D (iwidth, iheight);
		for (int i = 0; i < iheight; i++) {
			for (int j = 0; j < iwidth; j++) {
				ntex.SetPixel (j, iheight - i - 1, otexture.GetPixel (x + j, y + i));
			}
		}

		return ntex;
	}


	/// <summary>
	/// Gets the json data.
	/// </summary>
	/// <returns>The json data.</returns>
	/// <param name="_json">_json.</param>
	/// <param name="_key">_key.</param>
	public static string getJsonData(JsonData _json, string _key)
	{
		if(_json.Keys.Contains(_key))
		{
			if(_json[_key]==null)
				return null;
			if(_json[_key].ToString().Trim()==string.Empty)
				return null;
			else
			return _json[_key].ToString().Trim();
		}
		else
			return null;
	}

	public static bool getBoolJsonData(JsonData _json, string _key)
	{
		string json = null;
		if(_json.Keys.Contains (_key))
		{
			if(_json[_key]==null)
				return false;
			else
				json = _json[_key].ToString().Trim();
		}
		else
			return false;
		
		if (json == "true" || json == "True")
			return true;
		else
			return false;
	}


	public static void addProductPara(EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara para)
	{
		if (para == null)
			return;
		if(DBManager.instance != null) 
		{
			Debuger.Log("add product para ProductDetails!");
			if(DBManager.instance.saveProductInfo(para))
			{
				Debuger.Log("save product para success!!!");
				if (MainUI.instance != null)
					MainUI.instance.confirmAddToFavorite();
			}
		}
		else
		{
			Debuger.Log("Local database not exist!");
		}
	}
	
	public static void addProductPara(EnhancedScrollerDemos.MultipleCellTypesDemo.PicturePara para)
	{
		if(DBManager.instance != null) 
		{
			Debuger.Log("add product para ProductDetails!");
			if(DBManager.instance.savePictureInfo(para))
			{
				Debuger.Log("save product para success!!!");
				if (MainUI.instance != null)
					MainUI.instance.confirmAddToFavorite();
			}
		}
		else
		{
			Debuger.Log("Local database not exist!");
		}
	}


	/// <summary>
	/// Creats the picture.
	/// </summary>
	/// <returns>The picture.</returns>
	/// <param name="_frame_width">_frame_width.</param>
	/// <param name="_frame_height">_frame_height.</param>
	/// <param name="_frame_url">_frame_url.</param>
	/// <param name="_picture_width">_picture_width.</param>
	/// <param name="_picture_height">_picture_height.</param>
	/// <param name="_picture_url">_picture_url.</param>
	public static GameObject createPictureWithFrame(float _frame_width, float _frame_height, string _frame_url, float _picture_width, float _picture_height, string _picture_url)
	{
        GameObject imageObj = GameObject.Instantiate(MainUI.instance.wallFrame_Go);
		if (imageObj == null)
			return null;
		CreatMural _createMural = imageObj.GetComponent<CreatMural>();
		_createMural.CombinationMural(_frame_width, _frame_height, _frame_url, _picture_width, _picture_height, _picture_url);
		return imageObj;
	}

	public static GameObject createPictureWithFrameObject(float _frame_width, float _frame_height, string _frame_url, float _picture_width, float _picture_height, string _picture_url, GameObject _obj)
	{
		GameObject imageObj = GameObject.Instantiate(_obj);
		if (imageObj == null)
			return null;
		CreatMural _createMural = imageObj.GetComponent<CreatMural>();
		_createMural.CombinationMural(_frame_width, _frame_height, _frame_url, _picture_width, _picture_height, _picture_url);
		return imageObj;
	}

	public static GameObject createPictureWithoutFrame (float _picture_width, float _picture_height, string _picture_url)
	{
		GameObject imageObj = GameObject.Instantiate(MainUI.instance.wallFrame_Go);
		if (imageObj == null)
			return null;
		CreatMural _createMural = imageObj.GetComponent<CreatMural>();
		_createMural.DirectCreatMural(_picture_url, _picture_width, _picture_height);
		return imageObj;
	}

	/// <summary>
	/// Cleans the memory.
	/// </summary>
	public static void CleanMemory()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public static string GetClassifyCategory()
	{
		if(useTestServer)
		{
			return test_base_url + "master/goodscategory";
		}
		else
		{
			return base_url + "master/goodscategory";
		}
	}

	public static string GetImageUrl(string _url)
	{
		if(useTestServer)
		{
			return test_base_url + "." + _url;
		}
		else
		{
			return base_url + "." + _url;
		}
	}

}
