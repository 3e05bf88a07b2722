/*
 * Shows one slide of the hot-banner carousel. It takes the wrapped product or picture's id and
 * banner image URL from a SingleHotBannerData and asks TextureLoad to download the image. On click
 * it opens the matching detail screen. Once SetImage has applied a texture, isDataLoaded makes
 * later SetData calls do nothing, so the view keeps its first image.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
public class HotBannerView : CellView, IEventSystemHandler, IPointerClickHandler
{

    
    /// <summary>
    /// Becomes true only inside SetImage, and only when an Image component is present.
    /// </summary>
    public bool isDataLoaded = false;
    private Sprite icon_sprite;

    private SingleHotBannerData _hotbannerdata;
    private Image _image;

    public override void SetData(Data data)
    {
        if (!isDataLoaded)
        {
            loadData(data);
        }
    }
    //设置默认换肤
    public void setData(Data data,string _index)
    {
        if (!isDataLoaded)
        {
            loadData(data);
        }
    }
    //加载数据，判断当前是什么类型、产品？家具？背景图？-----cellidentifier家具编号
    private void loadData(Data data)
    {
        Debuger.Log("Load Data!!!");

        _data = data;
        _hotbannerdata = _data as SingleHotBannerData;
        
        string _download_url = string.Empty;
        if (_hotbannerdata._data is ProductData)
        {
            cellIdentifier = (_hotbannerdata._data as ProductData).para.product_id;
            _download_url = (_hotbannerdata._data as ProductData).para.productbannerImage;
        }
        else if (_hotbannerdata._data is PictureData)
        {
            cellIdentifier = (_hotbannerdata._data as PictureData).para.pictureId;
            _download_url = (_hotbannerdata._data as PictureData).para.picturebannerImage;
        }
        else if (_hotbannerdata._data is FurnitureSuitData)
        {
            Debuger.Log("_hotbannerdata is FurnitureSuitData");
        }
        if(data is  SingleHotBannerData)
        {
            Debuger.Log("HotBannerView Set inside HotBannerView!!!");
        }



        // Without a TextureLoad instance no image is requested, isDataLoaded stays false, and the
        // next SetData tries again.
        if (TextureLoad.instance != null)
        {
            TextureLoad.instance.DownloadHotBanner(this, _download_url);
        }

    }

    public void SetImage(Texture2D _texture)
    {
        _image = GetComponent<Image>();
        if (_image != null)
        {
            // The sprite covers the whole texture, with its pivot at the bottom-left (0, 0).
            _image.sprite = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), new Vector2(0, 0));
            isDataLoaded = true;
        }
    }



    public void OnPointerClick(PointerEventData eventData)
    {
        // Only product and picture slides respond to clicks. Each one pushes its detail UI forward
        // and then initialises the scan-type detail panel with the entry's para.
        if ((_hotbannerdata._data is ProductData) || (_hotbannerdata._data is PictureData))
        {
            if (ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan] == null)
            {
                Debuger.Log("ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan] not exist!");
            }
            if(_hotbannerdata._data is ProductData)
            {
                UIManager.Instance.SetInterfaceForward(MainUI.instance.Product_Detail_UI, false);
                ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan].Init((_hotbannerdata._data as ProductData).para);
                Debuger.Log("跳转到家具详情");
            }
            else if(_hotbannerdata._data is PictureData)
            {
                UIManager.Instance.SetInterfaceForward(MainUI.instance.Picture_Detail_UI, false);
                PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureScan].Init((_hotbannerdata._data as PictureData).para);
                Debuger.Log("跳转到壁画详情");
            }
            else
            {
                Debuger.Log("跳转到瞄家居详情");
            }
            

        }
    }
}
