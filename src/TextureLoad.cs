/*
 * A Unity singleton that fetches images over HTTP with BestHTTP and puts them on UI components.
 * Each public Download method reads a URL from the object passed in, sends an asynchronous request
 * with that object as the request Tag, and returns at once. A matching callback later casts the
 * Tag back and decodes the bytes into a Texture2D. It builds a Sprite only if the object's current
 * URL still equals the requested one. Every request first resets the shared
 * allDownloadedFromLocalCache flag to true, and each successful callback ANDs it with whether that
 * response came from BestHTTP's cache.
 */
using UnityEngine;
using System.Collections;
using BestHTTP;
using System;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System.Collections.Generic;
using UnityEngine.UI;

public class TextureLoad : MonoBehaviour {

	/// <summary>
	/// Last assigned in Awake, so if several instances exist, the one whose Awake ran last is the
	/// one held here.
	/// </summary>
	public static TextureLoad instance;

	/// <summary>
	/// Shared by all requests: a new request resets it to true, so it only reflects responses that
	/// completed since the most recent Download call started.
	/// </summary>
	bool allDownloadedFromLocalCache;
    Dictionary<string,int>image_download_state_dict;
	/// <summary>
	/// Persistent data folder set in OnEnable; saveImageToLocal appends file names directly to it
	/// without adding a separator.
	/// </summary>
	string path;
	/// <summary>
	/// Runs on every enable, creating the folder if it is absent, so path is filled before any
	/// local save can run.
	/// </summary>
	void OnEnable(){
		path = StaticFunction.GetPersistentDataPath();
		if(!System.IO.Directory.Exists(path))
		{
			System.IO.Directory.CreateDirectory(path);
		}
	}

    void Awake () {
		instance = this;
        // A static, process-wide BestHTTP setting that caps parallel connections to one host for
        // every request in the app, not only the ones sent here.
        HTTPManager.MaxConnectionPerServer = 10;
        image_download_state_dict = new Dictionary<string, int>();
	}
    
    


	/// <summary>
	/// The texture is returned before the download finishes. The argument named length becomes the
	/// texture's width and width becomes its height. The request holds the same texture in its Tag.
	/// </summary>
	public Texture2D DownloadImages (string image_url,int length,int width)
    {
        Texture2D texture = new Texture2D (length, width);
        allDownloadedFromLocalCache = true;
        var request = new HTTPRequest (new Uri (image_url), ImageDownloaded);
        request.Tag = texture;
        // Lets BestHTTP answer from its local cache, so resp.IsFromCache can be true in the
        // callback; most other requests here leave the library default.
        request.DisableCache = false; 
        request.Send(); 
        return texture;
    }

    /// <summary>
    /// Only a null URL is rejected here; an empty string reaches new Uri, which throws
    /// UriFormatException.
    /// </summary>
    public void DownloadHotBanner(HotBannerView _index,string _url)
    {
        if(_url==null)
        {
            Debuger.Log(" DownloadHotBanner(HotBannerView _index, string _url), url is null!");
            return;
        }
        allDownloadedFromLocalCache = true;
        var request = new HTTPRequest (new Uri (_url), onHotBannerImageDownload);
        request.Tag = _index;
        request.DisableCache = false;
        request.Send(); 
    }

    /// <summary>
    /// Only a successful Finished response has any effect; the error, abort and timeout cases leave
    /// the banner unchanged. LoadImage resizes the 0x0 texture to the decoded image's size.
    /// </summary>
    void onHotBannerImageDownload (HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
          case HTTPRequestStates.Finished:
            if (resp.IsSuccess)
            {
                HotBannerView bannerView = req.Tag as HotBannerView;
                Texture2D _img = new Texture2D(0,0);
                _img.LoadImage(resp.Data);
                bannerView.SetImage(_img);
                // Stays true only while every completed response since the last reset came from
                // the cache, e.g. true, then a cached response gives true, then a network response
                // gives false.
                allDownloadedFromLocalCache = allDownloadedFromLocalCache && resp.IsFromCache;
            }
            break;

          case HTTPRequestStates.Error:
            break;

          case HTTPRequestStates.Aborted:
            break;

          case HTTPRequestStates.ConnectionTimedOut:
            break;

          case HTTPRequestStates.TimedOut:
            break;
        }
    }


    /// <summary>
    /// The flag is reset before the URL check, so a product with an empty icon_url still clears
    /// earlier cache results without sending anything.
    /// </summary>
    public void DownloadImages (CellProduct _index){
        
        EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara _para = _index.getProductPara();
        if(_para==null)
        {
            return ;
        }
        allDownloadedFromLocalCache = true;
        // Skips null or empty icon URLs, because new Uri would throw on them.
        if(_para.icon_url==null||(_para.icon_url.Equals(string.Empty)))
        {
            return ;
        }
        HTTPRequest request = new HTTPRequest (new Uri (_para.icon_url), onImageDownloadedwithCellProduct);
        request.Tag = _index;
        request.Send();
    }

    /// <summary>
    /// Mirrors the CellProduct path, but its callback also records failures in the cell's
    /// icon_load_state.
    /// </summary>
    public void DownloadImage (CellProductSearch _cellsearch)
    {
        Debuger.Log("DownloadImage(cellproductsearch)");
        EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara _para = _cellsearch.getProductPara();
        if(_para==null)
        {
            Debuger.Log("DownloadImage(cellproductsearch), para is null!");
            return ;
        }
        allDownloadedFromLocalCache = true;
        if(_para.icon_url==null||(_para.icon_url.Equals(string.Empty)))
        {
            Debuger.Log("para.icon_url : "+_para.icon_url);
            return ;
        }
        HTTPRequest request = new HTTPRequest (new Uri (_para.icon_url), onImageDownloadedwithProductSearch);
        request.Tag = _cellsearch;
        request.Send();
    }

    /// <summary>
    /// Writes the bytes to path + name + ".jpg" only when both URLs are exactly equal, then returns
    /// true. For example, name "a1" becomes path followed directly by "a1.jpg". On a mismatch it
    /// writes nothing and returns false.
    /// </summary>
    bool saveImageToLocal(string _download_url,string _current_url,string _image_name,byte[]_texture_data)
    {
        if(_download_url.Equals(_current_url))
        {
            Debuger.Log("EQUAL current Product Image URL "+_current_url);
            Debuger.Log("EQUAL download Product:URL "+_download_url);
            System.IO.File.WriteAllBytes(path+_image_name+".jpg",_texture_data);
            return true;
        }
        Debuger.Log("NOT EQUAL current Product Image URL "+_current_url);
        Debuger.Log("NOT EQUAL download Product:URL "+_download_url);
        return false;
        
    }
    
	void onImageDownloadedwithProductSearch (HTTPRequest req, HTTPResponse resp)
    {
        Debuger.Log("onImageDownloadedwithProductSearch");
        // The cast is done before the switch because every branch below, including the failure
        // states, writes to this cell.
        CellProductSearch httpTextureData = req.Tag as CellProductSearch;
        switch (req.State)
        {
          case HTTPRequestStates.Finished:
          Debuger.Log("HTTPRequestStates.Finished:");
            if (resp.IsSuccess)
            {
                // The cell may now hold a different product than when the request was sent. A
                // response for an old URL is only logged, so it can't overwrite the newer icon.
                // The check compares the Uri's string form, so the stored URL must match it
                // exactly.
                if(req.Uri.ToString().Equals(httpTextureData.productData.para.icon_url))
                {
                    Texture2D texture = new Texture2D(0,0);
                    texture.LoadImage(resp.Data);
                    Debuger.Log("Load Image inside onImageDownloadedwithProductSearch!!!!set Product: "+httpTextureData.productData.para.product_name);
                    // A pivot of (0,0) anchors the sprite at its bottom-left corner; the rect
                    // covers the whole decoded texture.
                    httpTextureData.product_icon_image.sprite = Sprite.Create(texture ,new Rect(0,0,texture.width,texture.height) ,new Vector2(0,0)) ;

                }
                else
                {
                    Debuger.Log("req.Uri.toString(): "+req.Uri.ToString()+" ,icon_url: "+httpTextureData.productData.para.icon_url);
                }
                allDownloadedFromLocalCache = allDownloadedFromLocalCache && resp.IsFromCache;
            }
            else // If not we can check the reason, and display an error screen etc.
            {
                Debuger.LogWarning(string.Format("Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}", resp.StatusCode, resp.Message, resp.DataAsText));
                httpTextureData.icon_load_state = DownloadState.DownloadError;
            }
            break;

          case HTTPRequestStates.Error:
            httpTextureData.icon_load_state = DownloadState.DownloadError;
            break;

          case HTTPRequestStates.Aborted:
            httpTextureData.icon_load_state = DownloadState.DownloadError;
            break;

          case HTTPRequestStates.ConnectionTimedOut:
            httpTextureData.icon_load_state = DownloadState.DownloadError;
            break;

          case HTTPRequestStates.TimedOut:
            httpTextureData.icon_load_state = DownloadState.DownloadError;
            break;
        }
    }

     /// <summary>
     /// Prefers pictureIcon over pictureUrl whenever pictureIcon is non-null. An empty pictureIcon
     /// is therefore still chosen and ends the call at the empty check, even if pictureUrl is set.
     /// </summary>
     public void DownloadImages (CellPicture _index){
        EnhancedScrollerDemos.MultipleCellTypesDemo.PicturePara _para = _index.getPicturePara();
        if(_para==null)
        {
            return ;
        }
        allDownloadedFromLocalCache = true;
        string _url;
        if(_para.pictureIcon!=null)
        {
            _url = _para.pictureIcon;
        }
        else{
            _url = _para.pictureUrl;
        }
        if(_url==null||(_url.Equals(string.Empty)))
        {
            return ;
        }
        HTTPRequest request = new HTTPRequest (new Uri (_url), onImageDownloadedwithCellPicture);
        request.Tag = _index;
        request.Send();
    }

    public void DownloadImages (CellViewBrand _index){
        EnhancedScrollerDemos.MultipleCellTypesDemo.BrandData _para = _index.brandData;
        if(_para==null)
        {
            return ;
        }
        allDownloadedFromLocalCache = true;
        if(_para.brand_icon_url==null||(_para.brand_icon_url.Equals(string.Empty)))
        {
            return ;
        }
        HTTPRequest request = new HTTPRequest (new Uri (_para.brand_icon_url), onImageDownloadedwithCellBrand);
        request.Tag = _index;
        request.Send();
    }

    /// <summary>
    /// Like the string overload of DownloadImages, but with width and height in their usual order,
    /// and without changing the cache setting.
    /// </summary>
    public Texture2D DownloadImagesDirectly (string _url,int _width,int _height)
    {
        Texture2D texture = new Texture2D (_width, _height);
        allDownloadedFromLocalCache = true;
        var request = new HTTPRequest (new Uri (_url), ImageDownloaded);
        request.Tag = texture;
        request.Send(); 
        return texture;
    }


	void onImageDownloadedwithCellBrand (HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
          case HTTPRequestStates.Finished:
            if (resp.IsSuccess)
            {
                CellViewBrand httpTextureData = req.Tag as CellViewBrand;
                // The image is applied only if the brand cell still shows the URL that was
                // requested; the cache flag is updated either way.
                if(req.Uri.ToString().Equals(httpTextureData.brandData.brand_icon_url))
                {
                    Texture2D texture = new Texture2D(0,0);
                    texture.LoadImage(resp.Data);
                    Debuger.Log("Load Image inside cellBrand!!!!");
                    httpTextureData.brand_icon_image.sprite = Sprite.Create(texture ,new Rect(0,0,texture.width,texture.height) ,new Vector2(0,0)) ;
                }
                allDownloadedFromLocalCache = allDownloadedFromLocalCache && resp.IsFromCache;
            }
            break;

          case HTTPRequestStates.Error:
            break;

          case HTTPRequestStates.Aborted:
            break;

          case HTTPRequestStates.ConnectionTimedOut:
            break;

          case HTTPRequestStates.TimedOut:
            break;
        }
    }

    void onImageDownloadedwithCellProduct (HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
          case HTTPRequestStates.Finished:
            if (resp.IsSuccess)
            {
                CellProduct httpTextureData = req.Tag as CellProduct;
                // Drops responses for a URL the cell no longer shows, so a slow earlier download
                // can't replace the current icon.
                if(req.Uri.ToString().Equals(httpTextureData.productData.para.icon_url))
                {
                    Texture2D texture = new Texture2D(0,0);
                    texture.LoadImage(resp.Data);
                    Debuger.Log("Load Image inside onImageDownloadWithCellProduct!!!!");
                    // Texture2D.LoadImage leaves an 8x8 placeholder when it can't decode the
                    // bytes. An 8x8 result is therefore taken as a failed decode, and the previous
                    // sprite is kept. A real 8x8 image would be treated the same way.
                    if(texture.width==8&&texture.height==8)
                    {
                        Debuger.Log("load image error: url: "+req.Uri.ToString());
                    }
                    else
                    {
                        httpTextureData.product_icon_image.sprite = Sprite.Create(texture ,new Rect(0,0,texture.width,texture.height) ,new Vector2(0,0)) ;
                    }
                }
                allDownloadedFromLocalCache = allDownloadedFromLocalCache && resp.IsFromCache;
            }
            break;

          case HTTPRequestStates.Error:
            break;

          case HTTPRequestStates.Aborted:
            break;

          case HTTPRequestStates.ConnectionTimedOut:
            break;

          case HTTPRequestStates.TimedOut:
            break;
        }
    }

     void onImageDownloadedwithCellPicture (HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
          case HTTPRequestStates.Finished:
            if (resp.IsSuccess)
            {
                CellPicture httpTextureData = req.Tag as CellPicture;
                // Either picture URL counts as a match, because DownloadImages may have requested
                // pictureIcon or fallen back to pictureUrl.
                if(req.Uri.ToString().Equals(httpTextureData.getPicturePara().pictureUrl)||req.Uri.ToString().Equals(httpTextureData.getPicturePara().pictureIcon))
                {
                    Texture2D texture = new Texture2D(0,0);
                    texture.LoadImage(resp.Data);
                    Debuger.Log("Load Image inside onImageDownloadedwithProductSearch!!!!");
                    httpTextureData.product_icon_image.sprite = Sprite.Create(texture ,new Rect(0,0,texture.width,texture.height) ,new Vector2(0,0)) ;

                }
                allDownloadedFromLocalCache = allDownloadedFromLocalCache && resp.IsFromCache;
            }
            break;

          case HTTPRequestStates.Error:
            break;

          case HTTPRequestStates.Aborted:
            break;

          case HTTPRequestStates.ConnectionTimedOut:
            break;

          case HTTPRequestStates.TimedOut:
            break;
        }
    }

    #region PictureDetailPic
    /// <summary>
    /// Same URL choice as the CellPicture overload: pictureIcon whenever it is non-null, otherwise
    /// pictureUrl.
    /// </summary>
    public void DownloadImages (PictureDetails _index){
        EnhancedScrollerDemos.MultipleCellTypesDemo.PicturePara _para = _index.getPicturePara();
        if(_para==null)
        {
            return ;
        }
        allDownloadedFromLocalCache = true;
        string _url;
        if(_para.pictureIcon!=null)
        {
            _url = _para.pictureIcon;
        }
        else{
            _url = _para.pictureUrl;
        }
        if(_url==null||(_url.Equals(string.Empty)))
        {
            return ;
        }
        HTTPRequest request = new HTTPRequest (new Uri (_url), onImageDownloadwithPictureDetails);
        request.Tag = _index;
        request.Send();
    }

    #endregion PictureDetailPic 

    /// <summary>
    /// Unlike the CellProduct overload, the flag is reset only after the URL passes its checks, so
    /// an empty URL leaves the earlier cache result in place.
    /// </summary>
    public void DownloadImages (ProductDetails _index){
        EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara _para = _index.getProductPara();
        if(_para==null)
        {
            return ;
        }
        if(_para.icon_url==null||(_para.icon_url.Equals(string.Empty)))
        {
            return ;
        }
        allDownloadedFromLocalCache = true;
        HTTPRequest request = new HTTPRequest (new Uri (_para.icon_url), onImageDownloadwithProductDetails);
        request.Tag = _index;
        request.Send();
    }

    void onImageDownloadwithProductDetails (HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
          case HTTPRequestStates.Finished:
            if (resp.IsSuccess)
            {
                ProductDetails httpTextureData = req.Tag as ProductDetails;
                // The current URL is read through getProductPara at response time, so a details
                // view that has switched products discards the old image.
                if(req.Uri.ToString().Equals(httpTextureData.getProductPara().icon_url))
                {
                    Texture2D texture = new Texture2D(0,0);
                    texture.LoadImage(resp.Data);
                    Debuger.Log("Load Image inside onImageDownloadwithProductDetails!!!!");
                    httpTextureData.icon_Image.sprite = Sprite.Create(texture ,new Rect(0,0,texture.width,texture.height) ,new Vector2(0,0)) ;

                }
                allDownloadedFromLocalCache = allDownloadedFromLocalCache && resp.IsFromCache;
            }
            break;

          case HTTPRequestStates.Error:
            break;

          case HTTPRequestStates.Aborted:
            break;

          case HTTPRequestStates.ConnectionTimedOut:
            break;

          case HTTPRequestStates.TimedOut:
            break;
        }
    }

     void onImageDownloadwithPictureDetails (HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
          case HTTPRequestStates.Finished:
            if (resp.IsSuccess)
            {
                PictureDetails httpTextureData = req.Tag as PictureDetails;
                // Accepts a response for either the icon or the full picture URL, matching how the
                // request URL was chosen.
                if(req.Uri.ToString().Equals(httpTextureData.getPicturePara().pictureUrl)||req.Uri.ToString().Equals(httpTextureData.getPicturePara().pictureIcon))
                {
                    Texture2D texture = new Texture2D(0,0);
                    texture.LoadImage(resp.Data);
                    Debuger.Log("Load Image inside onImageDownloadedwithProductSearch!!!!");
                    httpTextureData.icon_Image.sprite = Sprite.Create(texture ,new Rect(0,0,texture.width,texture.height) ,new Vector2(0,0)) ;

                }
                allDownloadedFromLocalCache = allDownloadedFromLocalCache && resp.IsFromCache;
            }
            break;

          case HTTPRequestStates.Error:
            break;

          case HTTPRequestStates.Aborted:
            break;

          case HTTPRequestStates.ConnectionTimedOut:
            break;

          case HTTPRequestStates.TimedOut:
            break;
        }
    }

    void ImageDownloaded (HTTPRequest req, HTTPResponse resp)
    {
    }

    /// <summary>
    /// The URL comes from the icon's mModelInfo5.para, and a null para returns before anything is
    /// sent or reset.
    /// </summary>
    public void DownloadImages (FurnitureIcon _index)
    {
        EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara _para = _index.mModelInfo5.para;
        if(_para==null)
        {
            return ;
        }
        if(_para.icon_url==null||(_para.icon_url.Equals(string.Empty)))
        {
            return ;
        }

        allDownloadedFromLocalCache = true;
        HTTPRequest request = new HTTPRequest (new Uri (_para.icon_url), onImageDownloadwithProduct_AR);
        request.Tag = _index;
        request.Send();
    }

    void onImageDownloadwithProduct_AR (HTTPRequest req, HTTPResponse resp)
    {
         switch (req.State)
        {
          case HTTPRequestStates.Finished:
            if (resp.IsSuccess)
            {
                FurnitureIcon httpTextureData = req.Tag as FurnitureIcon;
                // The comparison runs from the stored URL to the request, so the sprite is set
                // only while the icon still refers to the same model's URL.
                if(httpTextureData.mModelInfo5.para.icon_url.Equals(req.Uri.ToString()))
                {
                    Texture2D texture = new Texture2D(0,0);
                    texture.LoadImage(resp.Data);
                    httpTextureData.image.sprite = Sprite.Create(texture ,new Rect(0,0,texture.width,texture.height) ,new Vector2(0,0)) ;

                }
                allDownloadedFromLocalCache = allDownloadedFromLocalCache && resp.IsFromCache;
            }
            break;

          case HTTPRequestStates.Error:
            break;

          case HTTPRequestStates.Aborted:
            break;

          case HTTPRequestStates.ConnectionTimedOut:
            break;

          case HTTPRequestStates.TimedOut:
            break;
        }
    }
    #region Favorite_Sync
    /// <summary>
    /// Runs the coroutine on this component, so it depends on this GameObject staying active.
    /// </summary>
    public void syncFavoriteFurnitureData  (MultipleCellTypesDemo _multiple){
        StartCoroutine(syncFavoriteFurnitureDataThread(_multiple));
    }

    /// <summary>
    /// Waits one frame and then ends.
    /// </summary>
    IEnumerator syncFavoriteFurnitureDataThread(MultipleCellTypesDemo _multiple)
    {
        yield return null;
    }

    public void syncFavoritePictureData(MultipleCellTypesDemo _multiple)
    {
    }

    IEnumerator syncFavoritePictureDataThread(MultipleCellTypesDemo _multiple)
    {
        yield return null;
    }
     #endregion Favorite_Sync
 }
