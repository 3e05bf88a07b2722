/*
 * Runs a four-slide banner carousel. Awake downloads a JSON list, parses it into Data items, and
 * loads up to four images into the mImage slots, choosing a banner or a fallback URL for each item
 * type. Swipes arrive through gesture callbacks: On_TouchStart claims one finger and pauses
 * auto-rolling, On_TouchDown drags the pivot strip, and On_TouchUp snaps the strip to a page using
 * a 200-unit threshold and restarts AutoRoll. Pages sit at x = 0, -1078, -2156 and -3234.
 * On_TouchUp and RollTexture keep currentPage, page and the indicator dot in step through
 * MovePoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class NewsRoll : MonoBehaviour
{
    /// <summary>
    /// The kind of item a slide shows. The value none is only the starting value before Load
    /// classifies the item.
    /// </summary>
    public enum ImageType
    {
        furnitureSuit, picture, product,none
    }

    /// <summary>
    /// Bundles a slide's image, button, type and data. Load builds one for each slide to reach its
    /// button when adding the click listener.
    /// </summary>
    public class RollImage
    {
        Data mData;
        Image image;
        public Button mButton;
        ImageType mImageType = ImageType.none;

        public RollImage(Image _image, Button _button, ImageType _imageType, Data _data)
        {
            image = _image;
            mImageType = _imageType;
            mButton = _button;
            mData = _data;
        }
    }


    /// <summary>
    /// Index of the finger dragging the carousel, or -1 when no finger has claimed it. Only that
    /// finger's drags and release are acted on.
    /// </summary>
    protected int fingerId = -1;
    public int page;
    /// <summary>
    /// The page, from 0 to 3, that the strip is on or tweening to. The public page field is copied
    /// from it after every change.
    /// </summary>
    protected int currentPage;
    protected float current_Offest_X;
    protected float start_Pivot_X;
    protected float moving_Pivot_X;
    protected float end_Pivot_X;
    protected float moveDistance;
    /// <summary>
    /// Minimum drag distance that turns a release into a page change instead of a snap back. Awake
    /// sets it to 200.
    /// </summary>
    protected int thresholdValue;
    public RectTransform point_Move;
    public RectTransform pivot; //滑动图片对应的数值
    private bool isHua;
    public Transform[] mImage;
    List<Data> _data;

    /// <summary>
    /// 自动滑动条件 
    /// </summary>
    private bool isSlide;
    /// <summary>
    /// Shared by every loadProductImage coroutine. Each one resets it right after its download
    /// finishes and reads it before yielding again.
    /// </summary>
    private bool isDownLoadError;

    void Start()
    {
    }
    void Awake()
    {
        thresholdValue = 200;
        // Activates the indicator dot's parent so the dot is visible from the start.
        point_Move.parent.gameObject.SetActive(true);
        // The list must exist before LoadData hands it to the parser to fill.
        _data = new List<Data>();
        StartCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
    }


    private IEnumerator LoadData(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // On a request error nothing is parsed, so no slide gets an image or a click listener.
        if (www.error != null)
        {
            Debuger.Log("error");
            Debuger.Log("www.error==="+www.error);
        }
        else
        {
            // Waits for the parser to fill _data before reading it. Only the first four items are
            // shown, one per slide, so mImage is indexed up to 3.
            yield return StartCoroutine(JsonParse.GetFurnitureSuitDataFromUrl(_data, www.text.Trim(), null, false));
            for (int i=0;i<4 && i<_data.Count;i++)
            {
                StartCoroutine(Load(i,_data[i]));
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Sets up one slide: it finds the slot's Image and Button, adds a click listener bound to the
    /// item, then downloads the picture into that Image.
    /// </summary>
    private IEnumerator Load(int i,Data mData)
    {
        ImageType currentImageType = ImageType.none;
        Image _image = mImage[i].GetComponent<Image>();
        Button _button = mImage[i].GetComponent<Button>();
        // Classifies the item by its runtime type. Anything that is neither ProductData nor
        // PictureData is treated as FurnitureSuitData.
        if (mData is ProductData)
        {
            currentImageType = ImageType.product;
        }else if (mData is PictureData)
        {
            currentImageType = ImageType.picture;
        }
        else
        {
            currentImageType = ImageType.furnitureSuit;
        }
        RollImage mRollImage;
        switch (currentImageType) {
            case ImageType.furnitureSuit:
                FurnitureSuitData mFurnitureSuitData = _data[i] as FurnitureSuitData;
                mRollImage = new RollImage(_image, _button, ImageType.furnitureSuit, mFurnitureSuitData);
                mRollImage.mButton.onClick.AddListener(()=> { ClickFuc(mFurnitureSuitData); });
                yield return StartCoroutine(loadProductImage(mFurnitureSuitData.para.productIcon_url,_image));
                break;
            case ImageType.picture:
                PictureData mPictureData = _data[i] as PictureData;
                mRollImage = new RollImage(_image, _button, ImageType.picture, mPictureData);
                mRollImage.mButton.onClick.AddListener(() => { ClickFuc(mPictureData); });
                // A banner image URL wins when it is present. Otherwise the picture's own URL is
                // used.
                if(mPictureData.para.picturebannerImage!=null)
                    yield return StartCoroutine(loadProductImage(mPictureData.para.picturebannerImage, _image));
                else
                    yield return StartCoroutine(loadProductImage(mPictureData.para.pictureUrl, _image));
                break;
            case ImageType.product:
                ProductData mProductData = _data[i] as ProductData;
                mRollImage = new RollImage(_image, _button, ImageType.product, mProductData);
                mRollImage.mButton.onClick.AddListener(() => { ClickFuc(mProductData); });
                // The product's banner image is used when present. Otherwise the download falls
                // back to its icon URL.
                if (mProductData.para.productbannerImage != null)
                    yield return StartCoroutine(loadProductImage(mProductData.para.productbannerImage,_image));
                else
                    yield return StartCoroutine(loadProductImage(mProductData.para.icon_url, _image));
                break;
        }
        yield return null;
    }

    /// <summary>
    /// Only logs which detail page the item belongs to, using the same type test as Load.
    /// </summary>
    public void ClickFuc(Data _data)
    {
        if(_data is ProductData)
        {
            Debuger.Log("跳转到家具详情");
        }else if(_data is PictureData)
        {
            Debuger.Log("跳转到壁画详情");
        }
        else
        {
            Debuger.Log("跳转到瞄家居详情");
        }
    }

    /// <summary>
    /// Polls the download every spanTime seconds. Once the summed wait passes overTime, the request
    /// is disposed and the "shibai" sprite from Resources is shown instead.
    /// </summary>
    private IEnumerator loadProductImage(string url, Image _image)
    {
        float currentTime = 0.0f;
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            if (currentTime > StaticFunctionList.overTime)
            {
                www.Dispose();
                _image.sprite = Resources.Load<Sprite>("shibai");
                yield break;
            }
            currentTime += StaticFunctionList.spanTime;
            yield return new WaitForSeconds(StaticFunctionList.spanTime);
        }
        isDownLoadError = false;
        // A failed request falls back to the same "shibai" sprite. The flag set here skips the
        // texture step below.
        if (www.error != null)
        {
            www.Dispose();
            _image.sprite = Resources.Load<Sprite>("shibai");
            isDownLoadError = true;
        }
        if (!isDownLoadError && www.isDone)
        {
            Texture2D tex = www.texture;
            _image.type = Image.Type.Simple;
            // Wraps the whole texture in a sprite whose pivot is at the bottom-left corner.
            _image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        }
        yield return null;
    }
    /// <summary>
    /// Tracking starts only when the touch hits the element named sale_img and no finger is already
    /// tracked. It records where the strip started and stops AutoRoll, which works because AutoRoll
    /// is started by name.
    /// </summary>
    public void On_TouchStart(Gesture gesture)
    {
        if (gesture.pickedUIElement == null)
        {
            return;
        }
        if (gesture.pickedUIElement.name == "sale_img" && fingerId == -1)
        {
            fingerId = gesture.fingerIndex;
            start_Pivot_X = pivot.localPosition.x;
            isSlide = true;
            StopCoroutine("AutoRoll");
            
        }
    }
    public void On_TouchDown(Gesture gesture)
    {
        // Drags only while the same finger that started on sale_img is over the GUI.
        if (gesture.isOverGui && gesture.pickedUIElement.name == "sale_img" && fingerId == gesture.fingerIndex)
        {
            isHua = true;
            Debuger.Log("滑动开始"+isHua);
            current_Offest_X = gesture.deltaPosition.x;
            // The strip moves 1.5 times the finger delta and is clamped to [-3234, 0], the span
            // from the first page to the last. Example: a delta of -40 at x = -1078 moves the
            // strip to -1138.
            pivot.localPosition = new Vector2(pivot.localPosition.x + current_Offest_X * 1.5f, 0);
      
            moving_Pivot_X = pivot.localPosition.x;
            moving_Pivot_X = Mathf.Clamp(moving_Pivot_X, -3234, 0);
            pivot.localPosition = new Vector2(moving_Pivot_X, 0);

            // The dot moves the opposite way at one twentieth of the delta, with y kept at -370.
            // MovePoint snaps it to its slot on release.
            point_Move.localPosition = new Vector2(point_Move.localPosition.x - current_Offest_X/20, -370);
        }
    }
    public void On_TouchUp(Gesture gesture)
    {
        // Releases the finger claim. A release by any other finger returns without changing
        // anything.
        if (fingerId == gesture.fingerIndex)
        {
            fingerId = -1;
        }
        else
        {
            return;
        }
        end_Pivot_X = pivot.localPosition.x;
        // A negative distance means a leftward drag toward the next page. Example: on page 1,
        // starting at -1078 and releasing at -1300 gives -222, which is at most -200, so the strip
        // tweens to -2156 and the page becomes 2.
        moveDistance = end_Pivot_X - start_Pivot_X;
        switch (currentPage)
        {
            case 0:
                if (moveDistance < -thresholdValue)
                {
                    if (currentPage == 0)
                    {
                        pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                        currentPage++;
                    }
                        
                }else
                {
                    pivot.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                }
                break;
            case 1:
                if (moveDistance <= -thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                    currentPage++;
                }
                else if (moveDistance < 0 && moveDistance > -thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                }
                else if (moveDistance > thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                    currentPage--;
                }
                else
                {
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                }
                break;
            case 2:
                if (moveDistance <= -thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-3234, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                    currentPage++;
                }
                else if (moveDistance < 0 && moveDistance > -thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                }
                else if (moveDistance > thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                    currentPage--;
                }
                else
                {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                }
                break;
            case 3:
                // From the last page only a rightward drag past the threshold moves back. Any
                // other release snaps the strip to -3234.
                if (moveDistance > thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                    currentPage--;
                }
                else
                {
                    pivot.transform.DOLocalMove(new Vector3(-3234, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                }
                break;
            default:
                break;
        }
        page = currentPage;
        MovePoint();
        // AutoRoll is started only here, so the carousel begins auto-advancing after the first
        // completed swipe. isSlide limits this to one start per tracked touch.
        if (isSlide)
        {
            StartCoroutine("AutoRoll");
            isSlide = false;
        }
        isHua = false;
        Debuger.Log("滑动结束" + isHua);
    }


    /// <summary>
    /// Advances one page every 4 seconds until On_TouchStart stops it.
    /// </summary>
    private IEnumerator AutoRoll()
    {
        while (true)
        {
            yield return new WaitForSeconds(4);
            RollTexture(currentPage);
        }
    }

    /// <summary>
    /// Tweens to the next page. From page 3 it goes back to x = 0 and wraps currentPage to 0.
    /// </summary>
    private void RollTexture(int _currentPage)
    {
        switch (_currentPage)
        {
            case 0:
                pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                currentPage++;
                break;
            case 1:
                pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                currentPage++;
                break;
            case 2:
                pivot.transform.DOLocalMove(new Vector3(-3234, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                currentPage++;
                break;
            case 3:
                pivot.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutCirc).SetLoops(1);
                currentPage = 0;
                break;
        }
        page = currentPage;
        MovePoint();
    }

    /// <summary>
    /// Places the dot at one of four slots, x = -60, -20, 20 and 60, matching pages 0 to 3. Any
    /// other page value leaves the dot where it is.
    /// </summary>
    void MovePoint()
    {
        switch (currentPage)
        {
            case 0:
                point_Move.localPosition = new Vector2(-60, -370);
                break;
            case 1:
                point_Move.localPosition = new Vector2(-20, -370);
                break;
            case 2:
                point_Move.localPosition = new Vector2(20, -370);
                break;
            case 3:
                point_Move.localPosition = new Vector2(60, -370);
                break;
        }
    }
}
