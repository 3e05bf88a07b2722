/*
 * Drives one product row in a search-result scroller. SetData fills the texts, phone buttons,
 * select sprite and stock styling from a ProductData and resets the icon state. OnEnable then
 * starts loadProductImage, which hands the cell to TextureLoad instead of downloading itself.
 * Selecting toggles is_select on the data and keeps the static
 * SelectedCellManager.selected_product_data_list in step, then resizes the grandparent container
 * by the product and picture selection counts. Row and icon clicks branch on para.status to open
 * the productSearch details panel or show a notice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class CellProductSearch : CellView, IPointerClickHandler
{
    public ProductData productData;
    public Text productName_text;
    public Image product_icon_image;
    public Text product_brand_text;
    public Text store_phone_text;
    public Text store_mobile_text;
    public Text seller_text;
    public Button store_phone_btn;
    public Button store_mobile_btn;
    public Sprite modelhave_01;
    public Sprite modelhave_02;
    public Sprite no_model_01;
    public Sprite no_model_02;
    public Image Model_Judge;
    public GameObject outofStore_img;
    public Button product_icon_image_Btn;
    public Text favouriteNum;
    public Button seSelectBtn;
    public Sprite SelectedSp;
    public Sprite NoSelectedSp;
    private bool isSelected;
    private static string path;//图片的路径
    /// <summary>
    /// OnEnable starts a load from NotStart or DownloadError; loadProductImage sets Downloaded once
    /// the request is handed to TextureLoad, before any image arrives.
    /// </summary>
    public DownloadState icon_load_state;
    private bool isDownLoadError;

    void Awake()
    {
        path = StaticFunction.GetPersistentDataPath();
    }

    void OnEnable()
    {
        // Unlike the picture cell, DownloadError also restarts the load when the cell is
        // re-enabled; the sprite is cleared so a recycled cell does not show the old icon.
        if (icon_load_state == DownloadState.NotStart || icon_load_state == DownloadState.DownloadError)
        {
            icon_load_state = DownloadState.Downloading;
            product_icon_image.sprite = null;
            StartCoroutine(loadProductImage());
        }
    }

    void Start()
    {
        seSelectBtn.onClick.AddListener(OnButtonSelectClick);
        product_icon_image_Btn.onClick.AddListener(clickIconImage);
    }

    public override void RefreshCellView()
    {
        setSelectState(productData.is_select);
        // Lighter refresh: only the select sprite and like count are re-read.
        favouriteNum.text = productData.para.likeNum.ToString();

    }
    public override void RefreshAllDataCellView()
    {
        // Full refresh, which also resets icon_load_state to NotStart.
        SetData(productData);
    }

    public override void setFavoriteNum(int num, string _id)
    {
        Debuger.Log("setFavoriteNum in CellProductSearch!!!");
        base.setFavoriteNum(num, _id);
        // Only a matching product id updates the label.
        if (_id.Equals(productData.para.product_id))
        {
            favouriteNum.text = num.ToString();
        }
        else
        {
            Debuger.Log("product id is not equal!!!");
        }
    }

    public override void SetData(Data _data)
    {
        base.SetData(_data);
        // _data must be a ProductData; otherwise the as-cast yields null and the next line throws.
        productData = _data as ProductData;
        setSelectState(productData.is_select);
        productName_text.text = productData.para.product_name;
        product_id = productData.para.product_id;
        product_brand_text.text = productData.para.seller;
        favouriteNum.text = productData.para.likeNum.ToString();
        store_phone_text.text = CallPhoneFunction.instance.getPhone(productData.para.store_phone, store_phone_btn);
        store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(productData.para.store_mobile, store_mobile_btn, true);
        seller_text.text = productData.para.storeAddress;
        // With a null status the badge, phone colours and Model_Judge sprite keep what the
        // previous data set.
        if (productData.para.status != null)
        {
            ProductStockState(productData.para.status);
        }
        // Reset last; the load starts on the next OnEnable, not here.
        icon_load_state = DownloadState.NotStart;
    }

    private void clickIconImage()
    {
        // The retry runs in the background, so Init below may still get the old or failure sprite.
        if (isDownLoadError)
        {
            StartCoroutine(loadProductImage());
        }
        // "offline" and the literal text "null" show notices (taken down, under review); "online"
        // opens productSearch details with this cell; other values do nothing.
        if (productData.para.status.Equals("offline"))
        {
            string _msg = "该商品已下架 !";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _msg, 1));
        }
        else if (productData.para.status.Equals("online"))
        {
            Debuger.Log("get product Details ,and so on ,maybe too much on onclick here @@@@@@@@@@@@@@@@@");
            if (ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch])
            {
                ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].ShowDetailUI();
                ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].Init(productData.para, product_icon_image.sprite, this);
            }
        }
        else if (productData.para.status == "null")
        {
            string _msg = "商品在审核中 !";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _msg, 1));
        }
    }

    /// <summary>
    /// Stock state picks both the badge and the Model_Judge sprite. The _01 sprites are for online
    /// and the _02 sprites for offline, and the modelhave variant is used only when isRealViewReady
    /// and hasRealView are both true. For example, offline and ready but with no real view gives
    /// no_model_02.
    /// </summary>
    public void ProductStockState(string storeStatus)
    {
        if (storeStatus.Equals(null))
        {
            return;
        }
        if (storeStatus.Equals("offline"))
        {
            outofStore_img.SetActive(true);
            store_phone_text.color = new Color(160 / 255f, 160 / 255f, 160 / 255f);
            store_mobile_text.color = new Color(160 / 255f, 160 / 255f, 160 / 255f);
            if (productData.para.isRealViewReady&&productData.para.hasRealView)
            {
                Model_Judge.sprite = modelhave_02;
            }
            else
            {
                Model_Judge.sprite = no_model_02;
            }
        }
        else if (storeStatus.Equals("online"))
        {
            outofStore_img.SetActive(false);
            // Blue: 64, 162, 217 out of 255.
            store_phone_text.color = new Color(64 / 255f, 162 / 255f, 217 / 255f);
            store_mobile_text.color = new Color(64 / 255f, 162 / 255f, 217 / 255f);
            if (productData.para.isRealViewReady && productData.para.hasRealView)
            {
                Model_Judge.sprite = modelhave_01;
            }
            else
            {
                Model_Judge.sprite = no_model_01;
            }
        }
    }

    /// <summary>
    /// Shows the stored state only; the shared selection list is left alone.
    /// </summary>
    public void setSelectState(bool _is_select)
    {
        isSelected = _is_select;
        if (_is_select)
        {
            seSelectBtn.GetComponent<Image>().sprite = SelectedSp;
        }
        else
        {
            seSelectBtn.GetComponent<Image>().sprite = NoSelectedSp;
        }
    }

    public ProductPara getProductPara()
    {
        return productData.para;
    }

    private void OnButtonSelectClick()
    {
        isSelected = !isSelected;
        // Written back so a recycled cell showing this data restores it through setSelectState.
        productData.is_select = isSelected;

        if (isSelected)//选中
        {
            Debuger.Log("选中");
            seSelectBtn.GetComponent<Image>().sprite = SelectedSp;
            if (SelectedCellManager.selected_product_data_list == null)
            {
                SelectedCellManager.selected_product_data_list = new List<Data>();
            }

            // Contains keeps one entry per data object.
            if (!SelectedCellManager.selected_product_data_list.Contains(productData))
            {
                Debuger.Log("添加产品" + productData.para);
                SelectedCellManager.selected_product_data_list.Add(productData);
            }
        }
        else
        {
            // With no list the method returns before the sprite swap, the counter reset and the
            // resize.
            if (SelectedCellManager.selected_product_data_list == null)
            {
                return;
            }
            SelectedCellManager.selected_product_data_list.Remove(productData);
            Debuger.Log("不选择");
            seSelectBtn.GetComponent<Image>().sprite = NoSelectedSp;

        }
        // Both run after the list change, since resetContainerRect decides by the new counts.
        SelectedCellManager.resetSelectedProductDataNumber();
        resetContainerRect(true);
    }

    /// <summary>
    /// 重置container的位置
    /// </summary>
    /// <param name="_isadd"></param>
    public void resetContainerRect(bool _isadd)
    {
        // The first product selected (count 1) sets the grandparent's bottom offset to 147; with
        // no products and no pictures selected it returns to 0; higher counts leave it. For
        // example, select A (147), select B (no change), then clear both (0). The picture list
        // must exist when the product list is empty.
        if (SelectedCellManager.selected_product_data_list.Count == 1)
        {
            GameObject _obj = transform.parent.parent.gameObject;
            if (_obj)
            {
                Debuger.Log("selected on ! obj.name is " + _obj.name);
                RectTransform _rt = _obj.GetComponent<RectTransform>();

                if (_rt)
                {
                    Debuger.Log("Change rect: ");
                    _rt.offsetMin = new Vector2(_rt.offsetMin.x, 147f);
                }
            }
        }
        else if (SelectedCellManager.selected_product_data_list.Count == 0 && SelectedCellManager.selected_picture_data_list.Count == 0)
        {
            GameObject _obj = transform.parent.parent.gameObject;
            if (_obj)
            {
                RectTransform _rt = _obj.GetComponent<RectTransform>();
                if (_rt)
                {
                    _rt.offsetMin = new Vector2(_rt.offsetMin.x, 0);
                }
            }
        }
    }
    //读取产品Icon
    public IEnumerator loadProductImage()
    {
        while (productData == null)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
        // Nothing happens when product_id is null, and the state is left as it was.
        if (productData.para.product_id != null)
        {
            // The state is read after the frame waits; if it is already DownloadError, the failure
            // sprite is shown without a request.
            if (icon_load_state == DownloadState.DownloadError)
            {
                product_icon_image.sprite = Resources.Load<Sprite>("shibai");
                icon_load_state = DownloadState.DownloadError;
                isDownLoadError = true;
            }
            else
            if (TextureLoad.instance != null)
            {
                // TextureLoad receives the whole cell, and the state is marked Downloaded right
                // after the call returns; when TextureLoad.instance is null the state is left as
                // it was.
                TextureLoad.instance.DownloadImage(this);
                icon_load_state = DownloadState.Downloaded;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Same branching as clickIconImage, without the retry.
        Debuger.Log("productData.para.status==="+ productData.para.status);
        if (productData.para.status.Equals("offline"))
        {
            string _msg = "该商品已下架 !";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _msg, 1));
        }
        else if (productData.para.status.Equals("online"))
        {
            if (ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch])
            {
                ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].ShowDetailUI();
                ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].Init(productData.para, product_icon_image.sprite, this);
            }
        }
        else if (productData.para.status == "null")
        {
            string _msg = "商品在审核中 !";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _msg, 1));
        }
    }
}
