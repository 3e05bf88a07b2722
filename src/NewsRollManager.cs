/*
 * Runs a home-page banner carousel of up to four pages. On enable it downloads a list of entries,
 * parses them into Data objects and loads each entry's image into one mImage slot, wiring that
 * slot's button to open a detail screen. An AutoRoll coroutine moves the pivot to the next page
 * every four seconds. Drags stop it, step one page back or forward and restart it. The shared
 * fields index (current page), max_index (pages in use) and Roll_icon_load (download state) link
 * loading, the dot indicator (point_Move, pointList) and scrolling.
 */
using DG.Tweening;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 首页文章滚动模块管理器
/// </summary>
public class NewsRollManager : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    private ScrollRect scrollRect;
    public RectTransform pivot,//滚动位置
                   point_Move;//索引点
    private float targetHorizontalPosition;
    private bool isDraging = false;
    [SerializeField]
    private GameObject[] pointList;
    /// <summary>
    /// Number of pages in use, from 1 to 4. It starts at 1, so one dot shows before any data
    /// arrives.
    /// </summary>
    private int max_index = 1;

    /// <summary>
    /// Every image download writes this when it finishes, so after all loads it holds the result of
    /// whichever finished last.
    /// </summary>
    public DownloadState Roll_icon_load = DownloadState.Downloading;

    //滚动指令
    private float[] pageArray = new float[] { 0, 0.33333f, 0.66666f, 1 };
    public int index = 0;
    public Transform[] mImage;
    List<Data> _data;
    //图片类型
    public enum ImageType
    {
        furnitureSuit, picture, product, none
    }

    public class RollImage
    {
        public RollImage( Image _image, Button _button, ImageType _imageType, Data _data)
        {
            image = _image;
            mImageType = _imageType;
            mButton = _button;
            mData = _data;
        }

        private Data mData;
        private Image image;
        public Button mButton;
        private ImageType mImageType = ImageType.none;
    }

    void OnEnable()
    {
        // Started by name (here and in OnEndDrag) so that StopCoroutine("AutoRoll") in OnBeginDrag
        // can stop it. The strings must match.
        StartCoroutine("AutoRoll");
        scrollRect = GetComponent<ScrollRect>();
        _data = new List<Data>();
        // Only Downloaded skips the request; a state of Downloading or DownloadError fetches the
        // list again each time the object is re-enabled.
        if (Roll_icon_load != DownloadState.Downloaded)
              StartCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
    }

    void Start()
    {
        setPoints(max_index);
    }

    public void OnDisable()
    {

    }

    IEnumerator LoadData(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debuger.Log("www.error===" + www.error);
        }
        else
        {
            Debuger.Log(" rollImage -www.text==>"+www.text);
            // JsonParse fills the _data list in place; waiting on its coroutine makes the count
            // checks below see the parsed entries.
            yield return StartCoroutine(JsonParse.GetFurnitureSuitDataFromUrl(_data, www.text.Trim()));
            if (_data != null)
            {
                // Caps the pages at four: 6 entries give max_index 4, 3 entries give 3, and 0
                // entries leave the previous value.
                if (_data.Count >= 4)
                {
                    max_index = 4;
                }
                else if (_data.Count == 0)
                {
                }
                else
                {
                    max_index = _data.Count;
                }
            }

            setPoints(max_index);

            for (int i = 0; i < max_index; i++)
            {
                // Image loads are started only while the state is still Downloading.
                if (Roll_icon_load == DownloadState.Downloading)
                    StartCoroutine(Load(i, _data[i]));
            }
            Roll_icon_load = DownloadState.Downloaded;

        }
        www.Dispose();
    }

    IEnumerator Load(int i, Data mData)
    {
        ImageType currentImageType = ImageType.none;
        // Slot i of mImage receives entry i, so mImage needs at least max_index transforms, each
        // with an Image and a Button.
        Image _image = mImage[i].GetComponent<Image>();
        Button _button = mImage[i].GetComponent<Button>();
        // Entries are classed by runtime type; anything that is neither ProductData nor
        // PictureData is handled as a furniture suit.
        if (mData is ProductData)
        {
            currentImageType = ImageType.product;
        }
        else if (mData is PictureData)
        {
            currentImageType = ImageType.picture;
        }
        else
        {
            currentImageType = ImageType.furnitureSuit;
        }

        switch (currentImageType)
        {
            case ImageType.furnitureSuit:
                FurnitureSuitData _suitData = mData as FurnitureSuitData;
                RollImage mProductRollImage = new RollImage(_image, _button, ImageType.furnitureSuit, _suitData);
                // Each call adds one more listener to the slot's button. The lambda reads
                // _image.sprite at click time, so it passes whatever sprite the download has set
                // by then.
                mProductRollImage.mButton.onClick.AddListener(() => { ClickFuc(_suitData,_image.sprite); });
                StartCoroutine(loadProductImage(_suitData.para.productIcon_url, _image));
                break;
            case ImageType.picture:
                PictureData _pictureData = mData as PictureData;
                RollImage mPictureRollImage = new RollImage(_image, _button, ImageType.picture, _pictureData);
                mPictureRollImage.mButton.onClick.AddListener(() => { ClickFuc(_pictureData, _image.sprite); });
                // A non-null banner image is preferred. Only null falls back to the picture URL,
                // so an empty banner string is still requested.
                if (_pictureData.para.picturebannerImage!=null)
                    StartCoroutine(loadProductImage(_pictureData.para.picturebannerImage, _image));
                else
                    StartCoroutine(loadProductImage(_pictureData.para.pictureUrl, _image));
                break;
            case ImageType.product:
                ProductData _productData =mData as ProductData;

                RollImage mProductDataRollImage = new RollImage(_image, _button, ImageType.product, _productData);
                mProductDataRollImage.mButton.onClick.AddListener(() => { ClickFuc(_productData, _image.sprite); });
                if (_productData.para.productbannerImage != null)
                    StartCoroutine(loadProductImage(_productData.para.productbannerImage, _image));
                else
                    StartCoroutine(loadProductImage(_productData.para.icon_url, _image));
                break;
        }
        yield return null;
    }

    public void ClickFuc(Data _data, Sprite _sprite)
    {
        // Products and pictures open their detail screens and pass the entry's para to the
        // scan-type details object; furniture suits only write a log line.
        if (_data is ProductData)
        {
            //到产品详情页
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Product_Detail_UI, false);
            ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan].Init((_data as ProductData).para);
            Debuger.Log("跳转到家具详情");
        }
        else if (_data is PictureData)
        {
            //到壁画详情页
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Picture_Detail_UI, false);
            PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureScan].Init((_data as PictureData).para);
            Debuger.Log("跳转到壁画详情");
        }
        else
        {
            //到家居套装详情
            Debuger.Log("跳转到Orchid家居详情");
        }
    }

    IEnumerator loadProductImage(string url, Image _image)
    {
        float currentTime = 0;
        WWW www = new WWW(url);
        // Polls every spanTime seconds and adds up the requested waits in currentTime. For
        // example, with spanTime 0.5 and overTime 10, the timeout check first succeeds at 10.5, on
        // the 22nd pass.
        while (!www.isDone)
        {
            if (currentTime > StaticFunctionList.overTime)
            {
                www.Dispose();
                _image.sprite = Resources.Load<Sprite>("shibai");
                Roll_icon_load = DownloadState.DownloadError;
                yield break;
            }
            currentTime += StaticFunctionList.spanTime;
            yield return new WaitForSeconds(StaticFunctionList.spanTime);
        }

        if (www.error != null)
        {
            Debuger.Log("错误:" + www.error);
            www.Dispose();
            _image.sprite = Resources.Load<Sprite>("shibai");
            Roll_icon_load = DownloadState.DownloadError;
            yield break;
        }
        if (www.isDone)
        {
            Texture2D tex = www.texture;

            // As in ImageLoader, an 8 by 8 texture counts as a failed load and gets the "shibai"
            // sprite.
            if (tex.width == 8 && tex.height == 8)
            {
                _image.sprite = Resources.Load<Sprite>("shibai");
                www.Dispose();
                Roll_icon_load = DownloadState.DownloadError;
            }
            else
            {
                _image.type = Image.Type.Simple;
                _image.sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0f, 0f));
                Roll_icon_load = DownloadState.Downloaded;
                www.Dispose();
            }

        }
        yield return null;
    }

    #region 滚动

    private Vector2 startPos;
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDraging = true;
        // Auto-roll stays stopped for the whole drag and is restarted by OnEndDrag; the name must
        // match the one used to start it.
        StopCoroutine("AutoRoll");
        startPos = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 _localPosition = pivot.localPosition;
        // 540 * 3 = 1620 is the x of the outermost pages. Dragging beyond either edge turns the
        // ScrollRect off until the drag ends.
        if (_localPosition.x > 540 * 3 || pivot.localPosition.x < -540 * 3)
        {
            scrollRect.enabled = false;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Ending to the right of the start moves back a page; ending to the left or at the same x
        // moves forward. index stays within 0 to 3, then is clamped to the last loaded page. With
        // max_index 2 and index 1, a forward drag gives 2, which is clamped back to 1.
        if (eventData.position.x > startPos.x)
        {
            if (index != 0)
                index--;
        }
        else
        {
            if (index != 3)
                index++;
        }

        if (index >= max_index)
        {
            index = max_index - 1;
        }

        // Page k sits at x = 1620 - 1080k, so the pages are 1080 units apart: 1620, 540, -540 and
        // -1620.
        switch (index)
        {
            case 0://0
                pivot.transform.DOLocalMove(new Vector3(1620, -8, 0), 0.5f).SetEase(Ease.OutExpo).SetLoops(1);
                break;
            case 1://1
                pivot.transform.DOLocalMove(new Vector3(540, -8, 0), 0.5f).SetEase(Ease.OutExpo).SetLoops(1);
                break;
            case 2://2
                pivot.transform.DOLocalMove(new Vector3(-540, -8, 0), 0.5f).SetEase(Ease.OutExpo).SetLoops(1);
                break;
            case 3://3
                pivot.transform.DOLocalMove(new Vector3(-1620, -8, 0), 0.5f).SetEase(Ease.OutExpo).SetLoops(1);
                break;
            default:
                break;
        }
        MovePoint(index);
        scrollRect.enabled = true;
        // Restarting the coroutine resets the four-second wait, so the next automatic move comes
        // four seconds after the drag.
        StartCoroutine("AutoRoll");
    }

    IEnumerator AutoRoll()
    {
        while (true)
        {
            yield return new WaitForSeconds(4.0f);
            // index is passed in as it stands, so a page chosen by a drag is where auto-roll
            // continues.
            RollTexture(index);
        }
    }

    private void RollTexture(int _currentPage)
    {
        // The dot and the move use the current index, which is then advanced. So each tick shows
        // page index, and after the last page (max_index - 1) it wraps to 0.
        MovePoint(index);
        switch (_currentPage)
        {
            case 0://0
                Debuger.Log("DoLoveMove 0");
                pivot.transform.DOLocalMove(new Vector3(1620, -8, 0), 0.5f).SetEase(Ease.OutExpo);
                index++;
                break;
            case 1://1
                Debuger.Log("DoLoveMove 1");
                pivot.transform.DOLocalMove(new Vector3(540, -8, 0), 0.5f).SetEase(Ease.OutExpo);
                index++;
                break;
            case 2://2
                Debuger.Log("DoLoveMove 2");
                pivot.transform.DOLocalMove(new Vector3(-540, -8, 0), 0.5f).SetEase(Ease.OutExpo);
                index++;
                break;
            case 3://3
                Debuger.Log("DoLoveMove 3");
                // Only the last page passes snapping true, which rounds the tweened position to
                // whole numbers; index is set straight back to 0 here.
                pivot.transform.DOLocalMove(new Vector3(-1620, -8, 0), 0.5f, true).SetEase(Ease.OutExpo);
                index = 0;
                break;
            default:
                break;
        }
        // With max_index 3: index 0 shows page 0 and becomes 1, 1 shows page 1 and becomes 2, and
        // 2 shows page 2 and becomes 3, which wraps to 0.
        if (index >= max_index)
        {
            index = 0;
        }
    }

    private void MovePoint(int _index)
    {
        // Dot x positions are -60, -20, 20 and 60, 40 units apart at y -370. Any other index
        // leaves the dot where it is.
        switch (_index)
        {
            case 0://0
                point_Move.localPosition = new Vector2(-60, -370);
                break;
            case 1://1
                point_Move.localPosition = new Vector2(-20, -370);
                break;
            case 2://2
                point_Move.localPosition = new Vector2(20, -370);
                break;
            case 3://3
                point_Move.localPosition = new Vector2(60, -370);
                break;
        }
    }

    private void setPoints(int _num)
    {
        if (pointList != null)
        {
            // _num is capped at the number of dots. For example, _num 3 with four dots shows dots
            // 0 to 2 and hides dot 3. A null pointList does nothing.
            if (_num > pointList.Length)
            {
                _num = pointList.Length;
            }
            for (int i = 0; i < _num; i++)
            {
                pointList[i].SetActive(true);
            }
            for (int i = _num; i < pointList.Length; i++)
            {
                pointList[i].SetActive(false);
            }
        }
    }

    #endregion
}
