/*
 * Drives one picture row in a search-result scroller. SetData copies a PictureData into the texts,
 * phone buttons, stock styling and select sprite, and resets the icon state so that the next
 * OnEnable starts loadProductImage. That coroutine fetches the icon over WWW with a polled
 * timeout. The select button toggles is_select on the data and keeps the static
 * SelectedCellManager.selected_picture_data_list in step, then resizes the grandparent container
 * by the combined picture and product selection counts. Row and icon clicks branch on para.status
 * to open the pictureSearch details panel or show a notice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System.Collections.Generic;
using UnityEngine.EventSystems;


public class CellPictureSearch : CellView,IPointerClickHandler
{
    /// <summary>
    /// Set by SetData; every handler reads para through it.
    /// </summary>
    public PictureData picturetData;
    public Text productName_text;
    public Image product_icon_image;
    public Text product_brand_text;
    public Text store_phone_text;
    public Text store_mobile_text;
    public Text seller_text;
    public Button store_phone_btn;
    public Button store_mobile_btn;
    public Text FavouriteNum;
    public Image Model_Judge;
    public GameObject outofStore_img;
    public Button product_icon_image_Btn;
    public Button seSelectBtn;
    public Sprite SelectedSp;
    public Sprite NoSelectedSp;
    private bool isSelected;
    private static string path;//图片的路径

    /// <summary>
    /// NotStart after SetData, Downloading once OnEnable starts a load, Downloaded after success; a
    /// failed load stays at Downloading, so re-enabling the cell does not retry.
    /// </summary>
    private DownloadState icon_load_state;
    /// <summary>
    /// Set on timeout or WWW error; an icon click then restarts the download.
    /// </summary>
    private bool isDownLoadError;

    void Awake()
    {
        path = StaticFunction.GetPersistentDataPath();
    }

    void Start()
    {
        seSelectBtn.onClick.AddListener(OnButtonSelectClick);
        product_icon_image_Btn.onClick.AddListener(clickIconImage);
    }

    public override void RefreshAllDataCellView()
    {
        // Full refresh, which also resets icon_load_state to NotStart.
        SetData(picturetData);
    }

    public override void setFavoriteNum(int _num, string _id)
    {
        Debuger.Log("setFavoriteNum in CellProductSearch!!!");
        // Only a matching picture id updates the label, so events for other items leave it alone.
        base.setFavoriteNum(_num, _id);
        if (_id.Equals(picturetData.para.pictureId))
        {
            FavouriteNum.text = _num.ToString();
        }
        else
        {
            Debuger.Log("product id is not equal!!!");
        }
    }

    public override void RefreshCellView()
    {

        // Lighter refresh: only the select sprite and favourite count are re-read from the data.
        Debuger.Log("RefreshCellView ,Product: " + picturetData.para.pictureName);
        setSelectState(picturetData.is_select);
        FavouriteNum.text = picturetData.para.favorite.ToString();
    }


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

    void OnEnable()
    {
        // The sprite is cleared first so a recycled cell does not show the previous row's icon
        // while loading.
        if (icon_load_state == DownloadState.NotStart)
        {
            icon_load_state = DownloadState.Downloading;
            product_icon_image.sprite = null;
            StartCoroutine(loadProductImage());
        }
    }



    public override void SetData(Data _data)
    {
        base.SetData(_data);
        // _data must be a PictureData; otherwise the as-cast yields null and the next line throws.
        picturetData = _data as PictureData;
        productName_text.text = picturetData.para.pictureName;
        product_id = picturetData.para.pictureId;
        product_brand_text.text = picturetData.para.seller;
        FavouriteNum.text = picturetData.para.favorite.ToString();
        store_phone_text.text = CallPhoneFunction.instance.getPhone(picturetData.para.store_phone, store_phone_btn);
        store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(picturetData.para.store_mobile, store_mobile_btn, true);
        seller_text.text = picturetData.para.storeAddress;
        // This does not load by itself; the download starts on the cell's next OnEnable.
        icon_load_state = DownloadState.NotStart;

        setSelectState(picturetData.is_select);
        // With a null status the badge and phone colours keep what the previous data set.
        if (picturetData.para.status != null)
        {
            PictureStockState(picturetData.para.status);
        }
    }

    private void clickIconImage()
    {
        // The retry runs in the background, so the details panel may still get the failure sprite.
        if (isDownLoadError)
        {
            StartCoroutine(loadProductImage());
        }
        // "offline" shows the taken-down notice, "online" opens details, and the literal text
        // "null" shows the under-review notice; other values do nothing.
        if (picturetData.para.status.Equals("offline"))
        {
            string _msg = "该商品已下架 !";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _msg, 1));
        }
        else if (picturetData.para.status.Equals("online"))
        {
            // The entry is a Unity object, so this tests that the pictureSearch panel exists; it
            // is shown before Init fills it.
            if (PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch])
            {
                PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].ShowDetailUI();
                PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].Init(picturetData.para, product_icon_image.sprite);
            }
        }
        else if (picturetData.para.status == "null")
        {
            string _msg = "商品在审核中 !";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _msg, 1));
        }
    }

    public PicturePara getPicturePara()
    {
        return picturetData.para;
    }

    /// <summary>
    /// Only "offline" (badge shown, phone texts grey, 160/255 ≈ 0.63 per channel) and "online"
    /// (badge hidden, blue 64/162/217) change anything.
    /// </summary>
    public void PictureStockState(string storeStatus)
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
        }
        else if (storeStatus.Equals("online"))
        {
            outofStore_img.SetActive(false);
            store_phone_text.color = new Color(64 / 255f, 162 / 255f, 217 / 255f);
            store_mobile_text.color = new Color(64 / 255f, 162 / 255f, 217 / 255f);
        }
    }

    private void OnButtonSelectClick()
    {
        isSelected = !isSelected;
        // Written back so a recycled cell showing this data later restores it through
        // setSelectState.
        picturetData.is_select = isSelected;

        if (isSelected)//选中
        {
            Debuger.Log("选中");
            seSelectBtn.GetComponent<Image>().sprite = SelectedSp;
            if (SelectedCellManager.selected_picture_data_list == null)
            {
                SelectedCellManager.selected_picture_data_list = new List<Data>();
            }
            // Contains keeps one entry per data object.
            if (!SelectedCellManager.selected_picture_data_list.Contains(picturetData))
            {
                SelectedCellManager.selected_picture_data_list.Add(picturetData);
            }
        }
        else
        {
            // With no list the method returns before the sprite swap, the counter reset and the
            // resize.
            if (SelectedCellManager.selected_picture_data_list == null)
            {
                return;
            }
            SelectedCellManager.selected_picture_data_list.Remove(picturetData);
            Debuger.Log("不选择");
            seSelectBtn.GetComponent<Image>().sprite = NoSelectedSp;

        }
        SelectedCellManager.resetSelectedPictureDataNumber();
        resetContainerRect(true);
    }

    private IEnumerator loadProductImage()
    {
        while (picturetData == null)
        {
            yield return new WaitForEndOfFrame();
        }

        float currentTime = 0;
        isDownLoadError = false;

        string _icon_url;
        // The icon URL wins; pictureUrl is used only when pictureIcon is null.
        if (picturetData.para.pictureIcon != null)
        {
            _icon_url = picturetData.para.pictureIcon;
        }
        else
        {
            _icon_url = picturetData.para.pictureUrl;
        }

        WWW www = new WWW(_icon_url);


        // Each pass checks, then adds spanTime and waits; with spanTime 0.5 and overTime 5 the
        // check first passes at 5.5, after 11 waits.
        while (!www.isDone)
        {
            if (currentTime > StaticFunctionList.overTime)
            {
                www.Dispose();
                isDownLoadError = true;
                break;
            }
            currentTime += StaticFunctionList.spanTime;
            yield return new WaitForSeconds(StaticFunctionList.spanTime);
        }

        // Timeout and WWW error both end with the failure sprite and the error flag.
        if (isDownLoadError || www.error != null)
        {
            www.Dispose();
            product_icon_image.sprite = Resources.Load<Sprite>("shibai");
            isDownLoadError = true;
        }

        if (!isDownLoadError && www.isDone)
        {
            Texture2D tex = www.texture;
            product_icon_image.type = Image.Type.Simple;
            // The sprite spans the whole texture, with its pivot at the bottom-left (0, 0).
            product_icon_image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
            icon_load_state = DownloadState.Downloaded;
        }

        yield return null;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Same branching as clickIconImage, without the retry and with this cell passed to Init.
        if (picturetData.para.status.Equals("offline"))
        {
            string _msg = "该商品已下架 !";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _msg, 1));
        }
        else if (picturetData.para.status.Equals("online"))
        {
            if (PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch])
            {
                PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].ShowDetailUI();
                PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].Init(picturetData.para, product_icon_image.sprite, this);
            }
        }
        else if (picturetData.para.status == "null")
        {
            string _msg = "商品在审核中 !";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _msg, 1));
        }
    }

    /// <summary>
    /// 重置container的位置
    /// </summary>
    /// <param name="_isadd"></param>
    public void resetContainerRect(bool _isadd)
    {
        // Decided by the counts after the change: the first picture selected (count 1) sets the
        // grandparent's bottom offset to 147, and with no pictures and no products selected it
        // returns to 0; other counts leave it. For example, select A (147), select B (no change),
        // then clear both with no products selected (0). The product list must exist when the
        // picture list is empty.
        if (SelectedCellManager.selected_picture_data_list.Count == 1)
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
        else if (SelectedCellManager.selected_picture_data_list.Count == 0 && SelectedCellManager.selected_product_data_list.Count == 0)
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
}
