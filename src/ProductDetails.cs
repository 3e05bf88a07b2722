/*
 * Drives a detail panel for a single furniture product. Instances register in a static dictionary
 * under their type value, Start wires the favorite, back, slide-panel and AR buttons, and Init
 * fills the inherited fields from a ProductPara. Favorites are written through DBManager, after
 * which the like count is pushed to the originating CellProductSearch and to
 * FurnitureSuitController. The isproductshow flag tracks whether the search-detail panel is slid
 * in, and viewSingleAR hands productPara directly to the single-item AR view.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine;
using UnityEngine.UI;

public class ProductDetails : BaseDetail
{

    public static ProductDetails instance;

    /// <summary>
    /// Created by the first Awake and keyed by each instance's type; isHideDetailsUI reads the
    /// productSearch entry from it.
    /// </summary>
    public static Dictionary<ProductDetailsType, ProductDetails> productDetailsDict;
    public ProductDetailsType type;

    public enum ProductDetailsType
    {
        productSearch=0,
        productScan
    }

    private ProductPara productPara;
    public Button DetailBackbtn;
    public Button productmask;
    public bool isproductshow = false;
    private CellView cellView;

    void Awake()
    {
        if (productDetailsDict == null)
        {
            productDetailsDict = new Dictionary<ProductDetailsType, ProductDetails>();
        }
        // Dictionary.Add throws on a duplicate key, so two live panels with the same type value
        // cannot both register.
        productDetailsDict.Add(type, this);
    }

    void OnEnable()
    {
    }

    protected override void Start()
    {
        base.Start();
        addFavorityBtn.onClick.AddListener(saveProductPara);
        if (back_Btn != null)
        {
            back_Btn.onClick.AddListener(() =>
            {
                UIManager.Instance.getInterfaceBack(MainUI.instance.Product_Detail_UI);
            }
            );
        }
        // isproductshow is reset and the mask listener added only when DetailBackbtn is assigned,
        // and in that case productmask must be assigned too.
        if (DetailBackbtn != null)
        {
            isproductshow = false;
            DetailBackbtn.onClick.AddListener(ShowDetailUI);
            productmask.onClick.AddListener(HideDetailIUI);
        }
        // Unlike the back button, the favorite button here stays on the panel after saving.
        seeBtn.onClick.AddListener(viewSingleAR);
    }

    public ProductPara getProductPara(){
		return productPara;
	}

    public override void clearThisInterface(){
        base.clearThisInterface();
        productPara = null;
    }

    public void Init(ProductPara _para)
    {
        clearThisInterface();
        Debuger.Log("家具详情页初始化");
        productPara = _para;
        // Reset because this product's icon has not been loaded yet; loadProductImage or
        // TextureLoad supplies it.
        is_icon_image_downloaded = false;
        likeNum.text = _para.likeNum.ToString();
        Seller.text = _para.seller;
        product_Name.text = _para.product_name;
        storeAddres.text = _para.storeAddress;
        product_Type.text = _para.product_type;
        product_Material.text = _para.product_material;
        int product_width = _para.product_width;
        int product_length = _para.product_length;
        // Orders the two footprint sides so the longer one is shown as length. For example, width
        // 1200 and length 800 swap to length 1200 and width 800; equal sides stay as they are.
        if (product_width > product_length)
        {
            product_length = product_width;
            product_width = _para.product_length;
        }
        product_Size.text = "长" + product_length + "×宽" + product_width + "×高" + _para.product_height.ToString() + " (mm)";
        product_Description.text = _para.product_description;
        store_phone_text.text = CallPhoneFunction.instance.getPhone(productPara.store_phone, store_phone_btn);

        store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(productPara.store_mobile, store_mobile_btn, true);
        // Nulled before the coroutine starts so the previous product's icon is not shown while the
        // new one loads.
        icon_Image.sprite = null;
        StartCoroutine(loadProductImage());
    }

    /// <summary>
    /// For callers that already hold the icon sprite. It does no clearing and no image loading, and
    /// leaves the panel unchanged when _para is null.
    /// </summary>
    public void Init(ProductPara _para, Sprite _icon_image)
    {
        Debuger.Log("从其他页面跳转到商品详情页面！");
        if (_para == null)
        {
            Debuger.Log("input _para is null!!!!");
            return;
        }

        productPara = _para;
        likeNum.text = _para.likeNum.ToString();
        icon_Image.sprite = _icon_image;
        product_Name.text = _para.product_name;
        storeAddres.text = _para.storeAddress;
        Seller.text = _para.seller;
        product_Type.text = _para.product_type;
        product_Material.text = _para.product_material;
        int product_width = _para.product_width;
        int product_length = _para.product_length;
        if (product_width > product_length)
        {
            product_length = product_width;
            product_width = _para.product_length;
        }
        product_Size.text = "长" + product_length.ToString() + "×宽" + product_width.ToString() + "×高" + _para.product_height.ToString() + " (mm)";
        product_Description.text = _para.product_description;
        store_phone_text.text = CallPhoneFunction.instance.getPhone(_para.store_phone, store_phone_btn);

        store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(_para.store_mobile, store_mobile_btn, true);
    }

    public void Init(ProductPara _para, Sprite _icon_image, CellView _cell)
    {
        // cellView is stored after Init, even when _para was null and nothing was filled.
        Init(_para, _icon_image);
        cellView = _cell;
    }

    public void saveProductPara()
    {
        Debuger.Log("ProductDetails addProductPara!");
        addProductPara();
    }

    /// <summary>
    /// productPara must be set, because its id is read before any check. If DBManager reports that
    /// id as already saved, the already-added notice is shown and nothing is written.
    /// </summary>
    public void addProductPara()
    {
        if (DBManager.instance != null)
        {
            Debuger.Log("add product para ProductDetails!" + productPara.product_id);
            if(DBManager.instance.HaveProductInfo(productPara.product_id))
            {
                if (MainUI.instance != null)
                {
                    MainUI.instance.confirmAlreadyAddToFavoritePrevious();
                }
                return;
            }
            if (DBManager.instance.saveProductInfo(productPara))
            {
                // After a successful save, the label, the originating cell and
                // FurnitureSuitController all receive productPara.likeNum, which keeps their
                // counts equal.
                likeNum.text = productPara.likeNum.ToString();
                //Favorite Num UI Refresh//
                if(cellView!=null)
                {
                    // Only a CellProductSearch cell can take the new count; any other cell type is
                    // just logged.
                    if(cellView is CellProductSearch)
                    {
                        (cellView as CellProductSearch).setFavoriteNum(productPara.likeNum, productPara.product_id);
                    }
                    else
                    {
                        Debuger.Log("cellView type is not correct!");
                    }
                }
                else{
                    Debuger.Log("cell view is null!!!");
                }

                Debuger.Log("save product para success!!!");
                if (MainUI.instance != null)
                {
                    MainUI.instance.confirmAddToFavorite();
                }
                FurnitureSuitController.staticUpdateData(productPara.product_id, productPara.likeNum);
            }
        }
        else
        {
            Debuger.Log("Local database not exist!");
        }
    }

    public IEnumerator loadProductImage()
    {
        string fileName = path + productPara.icon_name + ".jpg";
        if (System.IO.File.Exists(fileName))
        {
            WWW www = new WWW("file:///" + path + productPara.icon_name + ".jpg");
            yield return www;
            Texture2D tex;
            tex = www.texture;
            icon_Image.type = Image.Type.Simple;
            icon_Image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.0f, 0.0f));
            www.Dispose();
        }
        else
        {
            if (TextureLoad.instance != null)
            {
                TextureLoad.instance.DownloadImages(this);
            }
        }
        yield return new WaitForEndOfFrame();
    }

    public void viewSingleAR()
    {
        Debuger.Log("Inside viewSingleAR!");
        // productPara is passed as it is, and the SingleRealView mode is set before gotoAR opens
        // the AR screen.
        SelectedCellManager.singleViewPara = productPara;
        ARContent.currentARContentEnum = ARContentEnum.SingleRealView;
        if (ARUI.instance != null)
        {
            ARUI.instance.gotoAR(true, null);
        }
        else
        {
            Debuger.LogError("Error,Can not find ARUI instance!");
        }
    }

    /// <summary>
    /// Flips isproductshow, then either slides Search_Product_detail_UI to local y 0 (ease-out, 0.6
    /// s) with the mask shown, or slides it back to y -2330 (ease-in, 0.6 s) with the mask hidden.
    /// </summary>
    public void ShowDetailUI()
     {
        Debuger.Log("ShowDetailsUI from isproductshow = " + isproductshow.ToString());
        isproductshow = !isproductshow;
        if (isproductshow)
        {
            MainUI.instance.Search_Product_detail_UI.transform.DOLocalMove(new Vector3(0, 0, 0), 0.6f).SetEase(Ease.OutQuad);
            productmask.gameObject.SetActive(true);
        }
        else
        {
            MainUI.instance.Search_Product_detail_UI.transform.DOLocalMove(new Vector3(0, -2330, 0), 0.6f).SetEase(Ease.InQuad);
            productmask.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Acts only while the panel is shown, so mask taps on a hidden panel start no tween.
    /// </summary>
    public void HideDetailIUI()
    {
        Debuger.Log("HideDetailsUI");
        if (isproductshow)
        {
            isproductshow = false;
            MainUI.instance.Search_Product_detail_UI.transform.DOLocalMove(new Vector3(0, -2330, 0), 0.6f).SetEase(Ease.InQuad);
            productmask.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the productSearch panel if it is open and returns whether it did. That key must be
    /// registered, and Unity's object test treats a destroyed panel as absent.
    /// </summary>
    public static bool isHideDetailsUI()
    {
        if (productDetailsDict[ProductDetailsType.productSearch] && productDetailsDict[ProductDetailsType.productSearch].isproductshow)
        {
            productDetailsDict[ProductDetailsType.productSearch].HideDetailIUI();
            return true;
        }
        return false;
    }
}
