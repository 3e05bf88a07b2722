/*
 * Drives a detail panel for a single picture. Each instance registers itself in a shared static
 * dictionary on Awake, keyed by its type2 value, and Start wires the favorite, back, slide-panel
 * and AR-view buttons. An Init overload fills the inherited text fields from a PicturePara; it
 * either loads the icon itself through loadProductImage or takes a sprite the caller supplies,
 * optionally along with the list cell it came from. Adding a favorite goes through DBManager, then
 * refreshes the like count here, in the originating search cell and in FurnitureSuitController.
 * The ispictureshow flag tracks whether the search-detail panel is slid into view, and the static
 * isHideDetailsUI lets outside code close it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine;
using UnityEngine.UI;

public class PictureDetails : BaseDetail
{

    public static PictureDetails instance;

    /// <summary>
    /// Shared by every instance and created by the first Awake. It is keyed by each instance's
    /// type2, so isHideDetailsUI can find the pictureSearch panel without holding a reference.
    /// </summary>
    public static Dictionary<PictureDetailsType, PictureDetails> PictureDetailsDict;
    /// <summary>
    /// Must hold its final value before Awake runs, since that value is the key this instance is
    /// registered under.
    /// </summary>
    public PictureDetailsType type2;

    public enum PictureDetailsType
    {
        pictureSearch = 0,
        pictureScan
    }

    public Button DetailBackbtn;
    public Button picturemask;
    /// <summary>
    /// True while the search-detail panel is slid up into view; ShowDetailUI toggles it, while
    /// HideDetailIUI only ever clears it.
    /// </summary>
    public bool ispictureshow = false;
    public Text style_text;

    private PicturePara picturePara;
    /// <summary>
    /// The list cell that opened this panel, kept so a new favorite can update that cell's count;
    /// only the three-argument Init sets it.
    /// </summary>
    private CellView cellView;

    void Awake()
    {
        if (PictureDetailsDict == null)
        {
            PictureDetailsDict = new Dictionary<PictureDetailsType, PictureDetails>();
        }
        // Dictionary.Add throws if another instance with the same type2 has already registered, so
        // each type value can belong to only one live instance.
        PictureDetailsDict.Add(type2, this);
    }

    void OnEnable()
    {

    }

    protected override void Start()
    {
        base.Start();
        // The favorite button saves and then returns to Picture_Detail_UI, just as back_Btn does,
        // whether or not the save succeeded.
        addFavorityBtn.onClick.AddListener(saveProductPara);
        if (back_Btn != null)
        {
            back_Btn.onClick.AddListener(() =>
            {
                UIManager.Instance.getInterfaceBack(MainUI.instance.Picture_Detail_UI);
            }
            );
        }
        ispictureshow = false;
        // picturemask gets its listener only when DetailBackbtn exists, so a panel with the toggle
        // button must also have the mask assigned.
        if (DetailBackbtn != null)
        {
            DetailBackbtn.onClick.AddListener(ShowDetailUI);
            picturemask.onClick.AddListener(HideDetailIUI);
        }
        seeBtn.onClick.AddListener(viewARPicture);
    }

	public PicturePara getPicturePara(){
		return picturePara;
	}

    public override void clearThisInterface()
    {
        base.clearThisInterface();
        picturePara = null;
        style_text.text = "- -";
    }

    public void Init(PicturePara _para)
    {
        // Clears first so fields from a previously shown picture do not remain; picturePara is
        // assigned after clearing because clearing sets it to null.
        clearThisInterface();
        picturePara = _para;
        is_icon_image_downloaded = false;
        Seller.text = _para.seller;
        likeNum.text = _para.favorite.ToString();
        product_Name.text = _para.pictureName;
        storeAddres.text = _para.storeAddress;
        product_Type.text = _para.picture_type;
        product_Material.text = _para.picture_material;
        product_Size.text = "宽" + _para.pictureWidth.ToString() + "×高" + _para.pictureHeight.ToString() + " (mm)";
        product_Description.text = _para.description;
        style_text.text = _para.style;
        store_phone_text.text = CallPhoneFunction.instance.getPhone(_para.store_phone, store_phone_btn);
        store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(_para.store_mobile, store_mobile_btn, true);
        icon_Image.sprite = null;
        // The sprite is nulled first so the old icon is not shown while loadProductImage runs over
        // later frames.
        StartCoroutine(loadProductImage());
    }
    /// <summary>
    /// Used when the caller already holds the icon sprite: it skips clearThisInterface and the
    /// image coroutine, and returns without touching the panel when _para is null.
    /// </summary>
    public void Init(PicturePara _para, Sprite _icon_image)
    {
        if (_para == null)
        {
            Debuger.Log("input _para is null!!!!");
            return;
        }
        picturePara = _para;
        icon_Image.sprite = _icon_image;
        product_Name.text = _para.pictureName;
        storeAddres.text = _para.storeAddress;
        store_phone_text.text = CallPhoneFunction.instance.getPhone(_para.store_phone, store_phone_btn);
        store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(_para.store_mobile, store_mobile_btn, true);
        likeNum.text = _para.favorite.ToString();
        Seller.text = _para.seller;
        product_Type.text = _para.style;
        product_Material.text = _para.picture_material;
        product_Size.text = "宽" + _para.pictureWidth.ToString() + "×高" + _para.pictureHeight.ToString() + " (mm)";
        product_Description.text = _para.description;
    }

    public void Init(PicturePara _para, Sprite _icon_image, CellView _cell)
    {
        Init(_para, _icon_image);
        // Assigned after the two-argument Init, so the cell is stored even when _para was null and
        // no field was filled.
        cellView = _cell;
    }

    public void saveProductPara()
    {
        addProductPara();
        UIManager.Instance.getInterfaceBack(MainUI.instance.Picture_Detail_UI);
    }

    /// <summary>
    /// Saves picturePara as a local favorite. It stops with a log when the database, the data or
    /// its id is missing, and shows the already-added notice instead of saving twice when DBManager
    /// reports the id exists.
    /// </summary>
    public void addProductPara()
    {
        if (DBManager.instance != null)
        {
            if (picturePara == null)
            {
                Debuger.Log("picturepara is null!");
                return;
            }
            else
            {
                if (picturePara.pictureId != null)
                {
                    Debuger.Log("picture id : " + picturePara.pictureId);
                }
                else
                {
                    Debuger.Log("picturePara.pictureId is null!!");
                    return;
                }
            }
            Debuger.Log("add picture para ProductDetails!" + picturePara.pictureId);
            if (DBManager.instance.HavePictureInfo(picturePara.pictureId))
            {
                if (MainUI.instance != null)
                {
                    MainUI.instance.confirmAlreadyAddToFavoritePrevious();
                }
                return;
            }
            if (DBManager.instance.savePictureInfo(picturePara))
            {
                // After a successful save, the label is rewritten from picturePara.favorite, and
                // the same number is pushed to the originating cell and to FurnitureSuitController
                // so those views match.
                likeNum.text = picturePara.favorite.ToString();
                //Favorite Num UI Refresh//
                if (cellView != null)
                {
                    // Only a CellPictureSearch cell receives the new count; other cell types are
                    // left unchanged.
                    if (cellView is CellPictureSearch)
                    {
                        (cellView as CellPictureSearch).setFavoriteNum(picturePara.favorite, picturePara.pictureId);
                    }
                }

                Debuger.Log("save picture para success!!!");
                if (MainUI.instance != null)
                {
                    MainUI.instance.confirmAddToFavorite();
                }
                FurnitureSuitController.staticUpdateData(picturePara.pictureId, picturePara.favorite);
            }
        }
        else
        {
            Debuger.Log("Local database not exist!");
        }
    }

    public IEnumerator loadProductImage()
    {
        string fileName = path + picturePara.icon_name + ".jpg";
        if (System.IO.File.Exists(fileName))
        {
            WWW www = new WWW("file:///" + path + picturePara.icon_name + ".jpg");
            yield return www;
            Texture2D tex;
            tex = www.texture;
            icon_Image.type = Image.Type.Simple;
            // The rect covers the whole texture, and pivot (0,0) puts the sprite's origin at its
            // bottom-left corner.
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

    /// <summary>
    /// Converts the picture into a ProductPara because the single-item AR view reads
    /// SelectedCellManager.singleViewPara. The SingleRealView mode is set before gotoAR opens the
    /// AR screen.
    /// </summary>
    public void viewARPicture()
    {
        Debuger.Log("Inside ViewARPicture!");
        ProductPara _para = new ProductPara();
        _para.importPictureData(picturePara);
        SelectedCellManager.singleViewPara = _para;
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
    /// Toggles the panel. Showing slides it to local y 0 with an ease-out over 0.6 seconds and
    /// enables the mask; hiding slides it back to y -2330 with an ease-in and disables the mask.
    /// </summary>
    public void ShowDetailUI()
    {
        ispictureshow = !ispictureshow;
        if (ispictureshow)
        {
            MainUI.instance.Search_Picture_detail_UI.transform.DOLocalMove(new Vector3(0, 0, 0), 0.6f).SetEase(Ease.OutQuad);
            picturemask.gameObject.SetActive(true);
        }
        else
        {
            MainUI.instance.Search_Picture_detail_UI.transform.DOLocalMove(new Vector3(0, -2330, 0), 0.6f).SetEase(Ease.InQuad);
            picturemask.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Close-only counterpart used by the mask; on an already hidden panel it does nothing, so
    /// repeated taps start no extra tween.
    /// </summary>
    public void HideDetailIUI()
    {
        if (ispictureshow)
        {
            ispictureshow = false;
            MainUI.instance.Search_Picture_detail_UI.transform.DOLocalMove(new Vector3(0, -2330, 0), 0.6f).SetEase(Ease.InQuad);
            picturemask.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true when it closed an open pictureSearch panel and false otherwise. The
    /// pictureSearch key must already be registered or the indexer throws, and the first check uses
    /// Unity's object test, so a destroyed panel counts as absent.
    /// </summary>
    public static bool isHideDetailsUI()
    {
        if (PictureDetailsDict[PictureDetailsType.pictureSearch] && PictureDetailsDict[PictureDetailsType.pictureSearch].ispictureshow)
        {
            PictureDetailsDict[PictureDetailsType.pictureSearch].HideDetailIUI();
            return true;
        }
        return false;
    }
}
