/*
 * Runs a store detail page: a header shows the store's name, description, phone and banner, and an
 * EnhancedScroller lists its products and pictures, fetched in pages. Init fills the header,
 * clears the list and requests items 1 to 10. Each drag start then asks for the next eight items
 * through OnValueChange2 and AutoSearch, and JsonParse appends them to the shared _data list that
 * the scroller delegate methods read. currentDownloadState keeps one page request in flight at a
 * time.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;

public class StoreDestailControl : MonoBehaviour,IBeginDragHandler, IEndDragHandler,IEnhancedScrollerDelegate
{
    public static StoreDestailControl instance;

    public Button back_Btn;
    public Image storeImage;
    public Text storeName;
    public Button storePhoneBtn;
    public Text storePhone_text;
    public Text StoreDescribe;
    public Text storeDescribe_big;

    public Button little_image_btn;
    public Button big_image_btn;


    private string brandid;
    
    /// <summary>
    /// Shared by the paging coroutines, which append through JsonParse, and the scroller delegate
    /// methods, which read counts and cells from it.
    /// </summary>
    private List<EnhancedScrollerDemos.MultipleCellTypesDemo.Data> _data;

    public EnhancedUI.EnhancedScroller.EnhancedScroller scroller;
    public EnhancedUI.EnhancedScroller.EnhancedScrollerCellView cellPrefab;
    public EnhancedUI.EnhancedScroller.EnhancedScrollerCellView productCellViewPrefab;
    public EnhancedUI.EnhancedScroller.EnhancedScrollerCellView pictureCellViewPrefab;
    public RectTransform _content;
    public int cellPadiding;

    /// <summary>
    /// Makes Init run only once; OnDisable and goback clear it so the next Init reloads the page.
    /// </summary>
    private bool isInit = false;
    private bool isLoadBanner = false;

    /// <summary>
    /// Downloading while a page request runs; LoadData, AutoSearch and OnDisable set it back to
    /// NotStart.
    /// </summary>
    private DownloadState currentDownloadState;

    private int step_num = 8;
    private int current_index;
    private int index_start;
    /// <summary>
    /// Set to _data.Count after every reply, so the next page begins right after what actually
    /// arrived rather than after what was asked for.
    /// </summary>
    private int index_end;

    private Vector2 prePointPos;
    /// <summary>
    /// Set by AutoSearch when the server has nothing more and the last item is already visible;
    /// OnEndDrag consumes it once.
    /// </summary>
    private bool note_no_more_product = false;

    void Awake()
    {
      
        instance = this;
        _data = new List<EnhancedScrollerDemos.MultipleCellTypesDemo.Data>();
        scroller.Delegate = this;
      
    }

    void OnEnable()
    {
        if (_data.Count > 0)
        {
            scroller.RefreshActiveCellViews();
        }
       

          
        little_image_btn.gameObject.SetActive(true);
        big_image_btn.gameObject.SetActive(false);
        
        
    }
    void OnDisable()
    {
        MainUI.instance.wrong_code_image.SetActive(false);
        // Unity stops this object's coroutines when its GameObject is deactivated, so without this
        // reset an interrupted request would leave the state at Downloading and block every later
        // drag.
        this.currentDownloadState = DownloadState.NotStart;
        isInit = false;
    }


    void Start()
    {
        ListenAllButton();


        // The two buttons swap visibility: each click hides itself and shows the other, and
        // OnEnable restores the small-image state.
        little_image_btn.onClick.AddListener(() =>
        {
            little_image_btn.gameObject.SetActive(false);
            big_image_btn.gameObject.SetActive(true);

        });
        big_image_btn.onClick.AddListener(() =>
        {
            little_image_btn.gameObject.SetActive(true);
            big_image_btn.gameObject.SetActive(false);

        });
        
    }


    void ListenAllButton()
    {
       
        back_Btn.onClick.AddListener(() =>
        {

            goback();
            
        });
      
        
    }



    /// <summary>
    /// Passing false skips returning to the previous interface but still clears the selections and
    /// isInit.
    /// </summary>
    public void goback(bool _getinterfaceback = true)
    {
        if (_getinterfaceback)
        {
            UIManager.Instance.getInterfaceBack(MainUI.instance.Store_Detail_UI);
        }
        if (EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.instance != null)
        {
            Debuger.Log("StoreDetailControl reset Data!!!");
            SelectedCellManager.instance.HideComboBox();
            SelectedCellManager.resetSelectedProductData();
            SelectedCellManager.resetSelectedPictureData();
        }
        MainUI.instance.wrong_code_image.SetActive(false);

        isInit = false;
    }


    /// <summary>
    /// Also called by the Unity editor when the component is reset, where the null check covers
    /// _data not existing yet. Empties the list and reloads so the scroller shows no cells.
    /// </summary>
    public void Reset()
    {
        if (_data != null)
        {
            Debuger.Log("Reset StoreDetailControl!!!");
            _data.Clear();
            scroller.ReloadData();

        }
    }


    public IEnumerator LoadData(string _brandid, int _from, int _to)
    {
       
            index_start = _from;
            index_end = _to;

            brandid = _brandid;
            string url = StaticFunctionList.GetBrandProductList_url() + "brandid=" + _brandid + "&from=" + _from + "&to=" + _to;
        
            Debuger.Log ( "brand _id" + url);  
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                Debuger.Log("www.text==StoreDetailControl=" + www.text);


                string json_text = www.text.Trim();
                // A body of the literal text null means the store has no items and shows the
                // empty-result image.
                if (json_text == "null")
                {
                    MainUI.instance.wrong_code_image.SetActive(true);
                    index_end = _data.Count;
                }
                else
                {

                    // Waits for parsing to finish so _data.Count is final before index_end is
                    // taken from it. For example, asking for 1 to 10 and receiving 7 items leaves
                    // index_end at 7, so the next page starts at 8.
                    yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr(_data, json_text,scroller,false));

                    index_end = _data.Count;
                }
            }
            else
            {
                Reset();
                Debuger.Log("www.error===" + www.error);
                string error_content = "网络连接错误！";
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, error_content, 1));

            }
        


        www.Dispose();
        this.currentDownloadState = DownloadState.NotStart;
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        Debuger.Log("On Value Drag!!!");
        this.OnValueChange2();
        prePointPos = eventData.position;
        Debuger.Log("Begin Drag Pos: " + prePointPos.ToString());



    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debuger.Log("end pos: " + eventData.position.ToString() + " , note no more product is " + note_no_more_product);
        // Screen y grows upward, so this matches a drag that ended higher than it began; the
        // no-more-data message shows once and the flag is cleared.
        if (eventData.position.y > prePointPos.y && note_no_more_product)
        {
            string error_content = "已经没有更多数据了！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, error_content, 0.5f));
            
            note_no_more_product = false;
        }
              

       
    }
    public void OnValueChange2()
    {
    


        // Ignores drags while a request is running, so page requests never overlap.
        if (this.currentDownloadState == DownloadState.Downloading)
        {
            Debuger.Log("currentDownloadState is downloading");
            return;
        }
        this.currentDownloadState = DownloadState.Downloading;

        Debuger.Log("data.Count:" + _data.Count + ", index_end = " + index_end);
        StartCoroutine(AutoSearch(index_end + this.step_num));


    }

 



    public IEnumerator AutoSearch(int _index)
    {
        // The next page starts one past the last loaded item: with index_end 10 and a step of 8,
        // the request asks for 11 to 18.
        index_start = index_end + 1;
        index_end = _index;

      

            string url = StaticFunctionList.GetBrandProductList_url() + "brandid=" + brandid + "&from=" + (index_start) + "&to=" + index_end;
            Debuger.Log("StoreDestailControl AutoSearch URL: " + url);

            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                Debuger.Log("www.text: " + www.text);


                string json_text = www.text.Trim();
                if (json_text == "null")
                {
                    Debuger.Log("www.text:1111111111 " + www.text);


                    
                        // With nothing loaded at all, the empty image shows and the list is reset;
                        // otherwise the end of the data may have been reached.
                        if (_data.Count == 0)
                        {
                            MainUI.instance.wrong_code_image.SetActive(true);
                            Reset();
                        }
                        else
                        {

                            index_end = _data.Count;
                            Debuger.Log("scroller.EndDataIndex: " + scroller.EndDataIndex + " , index_end : " + index_end);
                            // EndDataIndex is a zero-based data index, so adding one compares it
                            // with a count: with 12 items and EndDataIndex 11, 12 ≤ 12 holds and
                            // the flag is set.
                            if (index_end <= scroller.EndDataIndex + 1)
                            {

                                note_no_more_product = true;

                            }
                        }
                    
                    index_end = _data.Count;

                }
                else
                {

                    yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr(_data, json_text, scroller, true));

                    index_end = _data.Count;
                }
            }
            else
            {
                Debuger.Log("www.error: " + www.error);
                // Rolls index_end back so a retry asks for the same range: a failed request for 11
                // to 18 leaves index_end at 10.
                index_end = index_start - 1;
                string error_content = "网络连接错误！";
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, error_content, 1));

            }
        

        
        www.Dispose();
        this.currentDownloadState = DownloadState.NotStart;
    }

	
	

    public void Init(StorePara _para, Image _storeImage)
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        storeName.text = _para.sellerName;
        StoreDescribe.text = _para.seller_describe;
        storeDescribe_big.text = _para.seller_describe;
        storePhone_text.text = CallPhoneFunction.instance.getPhone(_para.store_phone, storePhoneBtn);
        brandid = _para.sellerId;
        // Without a ready image from the caller, the sprite is cleared and the banner is
        // downloaded.
        if (_storeImage == null)
        {
            storeImage.sprite = null;
            StartCoroutine(loadBannerImage(_para.storeBanner));
        }
        else
        {
            storeImage.sprite =_storeImage.sprite;
        }
        Debuger.Log("Init and _para.sellerId: " + _para.sellerId);
        
        _data.Clear();
        scroller.ReloadData();
        // Set before the first request so a drag during it cannot start a concurrent AutoSearch.
        currentDownloadState = DownloadState.Downloading;
        StartCoroutine(LoadData(brandid, 1, 10));
    }
    IEnumerator loadBannerImage(string _banner_url)
    {
        bool isDownLoadError = false;
        float currentTime = 0;
        WWW www = new WWW (_banner_url);
       
        // Same polling timeout as the product image loader: the counter grows by spanTime per
        // wait, and the download is abandoned once the counter exceeds overTime.
        while (!www.isDone)
        {
            if (currentTime > StaticFunctionList.overTime)
            {
                
                www.Dispose();
                isDownLoadError = true;
                break;

            }
            else
            {

                currentTime += StaticFunctionList.spanTime;



            }

            yield return new WaitForSeconds(StaticFunctionList.spanTime);

        }

        // A timeout or a request error shows a fallback sprite loaded from Resources.
        if (isDownLoadError || www.error != null)
        {
            www.Dispose();
            storeImage.sprite = Resources.Load<Sprite>("shibai");
            isDownLoadError = true;
            
        }
        

        if (!isDownLoadError && www.isDone)
        {

            Texture2D tex = www.texture;
            storeImage.type = Image.Type.Simple;
            storeImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));

           

            www.Dispose();

        }
        yield return null;
       
    }





    public int GetNumberOfCells(EnhancedScroller scroller)
    {

        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every cell, picture or product, gets the same fixed size.
        return 260;

    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        CellView cellView;

        // PictureData entries get the picture prefab; every other entry is cast to ProductData, so
        // any other Data type would make that cast throw.
        if (_data[dataIndex] is PictureData)
        {
            cellView = scroller.GetCellView(pictureCellViewPrefab) as CellPictureSearch;

            cellView.name = "[Picture] " + ((PictureData)_data[dataIndex]).para.pictureName;

        }
        else
        {
            cellView = scroller.GetCellView(productCellViewPrefab) as CellProductSearch;



            cellView.name = "[Product] " + ((ProductData)_data[dataIndex]).para.product_name;


        }




        cellView.gameObject.SetActive(true);

        cellView.SetData(_data[dataIndex]);

        return cellView;
    }


}
