/*
 * Displays one saved picture entry in a scroller cell: name, seller, save date, store phones,
 * stock status, favorite count, selection state and a thumbnail. SetData binds a PictureData and
 * marks the thumbnail as unloaded. OnEnable then starts loadPictureImage, which reads a cached
 * .jpg from the persistent data path or hands the cell to TextureLoad. Tapping the thumbnail or
 * the cell opens the picture-search detail view for online entries, or shows an off-shelf tip for
 * offline ones. The select button keeps SelectedCellManager's shared list in step with the data's
 * is_select flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using UnityEngine.EventSystems;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
    public class CellPicture : CellView, IPointerClickHandler
    {
        //最外层的数据，Data集成各种商品类型
        public PictureData picturetData;
        public Text productName_text;
        public Image product_icon_image;
        public Text product_brand_text;
        public Text product_add_favorite_time_text;
        public Text store_phone_text;
        public Text store_mobile_text;
        public Text seller_text;
        public Button store_phone_btn;
        public Button store_mobile_btn;
        public Image Model_Judge;
        public GameObject outofStore_img;
        public Button product_icon_image_Btn;
        public Text favorite_text;
        public Button seSelectBtn;
        public Sprite SelectedSp, NoSelectedSp;

        private bool isSelected = false;
        /// <summary>
        /// Static, so all cells share the one folder path that each Awake sets.
        /// </summary>
        private static string path;
        /// <summary>
        /// NotStart means the thumbnail still needs loading. SetData resets it, but a load starts
        /// only in OnEnable and only from that state.
        /// </summary>
        private DownloadState icon_load_state;

        private void Awake()
        {
            path = StaticFunction.GetPersistentDataPath();
        }
        void Start()
        {
            seSelectBtn.onClick.AddListener(OnButtonSelectClick);
            product_icon_image_Btn.onClick.AddListener(clickIconImage);
        }

        /// <summary>
        /// Updates only the selection sprite, stock styling and favorite count from the bound data;
        /// text fields and the icon stay as they are.
        /// </summary>
        public override void RefreshCellView()
        {
            setSelectState(picturetData.is_select);
            if (picturetData.para.status != null)
            {
                PictureStockState(picturetData.para.status);
                Debuger.Log("picturetData.para.status==" + picturetData.para.status);
            }
            if (favorite_text.text != null)
            {
                favorite_text.text = picturetData.para.favorite.ToString();
            }
        }
        //刷新当前文本信息
        public override void RefreshAllDataCellView()
        {
            SetData(picturetData);

        }
        void OnEnable()
        {
           if(icon_load_state == DownloadState.NotStart)
            {
                icon_load_state = DownloadState.Downloading;
                // Clears the old sprite first so a recycled cell does not show the previous
                // picture while the new one loads.
                product_icon_image.sprite = null;
                StartCoroutine(loadPictureImage());
            }
        }
        public override void SetData(Data _data)
        {
            base.SetData(_data);

            // _data must be a PictureData; any other type makes the cast give null.
            picturetData = _data as PictureData;
            Debuger.Log("set data for " + picturetData.para.pictureName + 
                " , save time : " + picturetData.para.add_favorite_time.ToShortDateString() 
                + " == " + picturetData.para.add_favorite_time.ToString());
            setSelectState(picturetData.is_select);

            productName_text.text = picturetData.para.pictureName;
            product_id = picturetData.para.pictureId;

            product_brand_text.text = picturetData.para.seller;
            // ToShortDateString formats with the current culture.
            product_add_favorite_time_text.text = picturetData.para.add_favorite_time.ToShortDateString();

            // These calls also show or hide the phone buttons and attach their call listeners.
            store_phone_text.text = CallPhoneFunction.instance.getPhone(picturetData.para.store_phone, store_phone_btn);
            store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(picturetData.para.store_mobile, store_mobile_btn);
            seller_text.text = picturetData.para.storeAddress;

            if (picturetData.para.status != null)
            {
                PictureStockState(picturetData.para.status);
                Debuger.Log("picturetData.para.status==" + picturetData.para.status);
            }
            // Marks the thumbnail as needing a load for the new data; the load itself starts on
            // the next OnEnable.
            icon_load_state = DownloadState.NotStart;
            if (favorite_text.text != null)
            {
                favorite_text.text = picturetData.para.favorite.ToString();
            }
            Debuger.Log("picturetData.para.status=====" + picturetData.para.status);
        }

        private void clickIconImage()
        {
            // Status is compared by exact text; values other than offline and online do nothing.
            if (picturetData.para.status.Equals("offline"))
            {
                string _wrong_tip = "该商品已下架 !";
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _wrong_tip, 1.0f));
            }
            else if (picturetData.para.status.Equals("online") && PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch] != null)
            {
                // Reached only when the picture-search entry in PictureDetailsDict is not null.
                // Unlike OnPointerClick, this path passes the cell itself to Init.
                PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].ShowDetailUI();
                PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].Init(picturetData.para, product_icon_image.sprite, this);
            }
        }

        public override void setFavoriteNum(int num, string _id)
        {
            Debuger.Log("setFavoriteNum in CellProductSearch!!!");
            base.setFavoriteNum(num, _id);
            // Shows the bound picture's favorite count only when _id is this cell's picture id;
            // other ids leave the label as it is.
            if (_id.Equals(picturetData.para.pictureId))
            {
                favorite_text.text = picturetData.para.favorite.ToString();
            }
            else
            {
                Debuger.Log("product id is not equal!!!");
            }
        }
        public void PictureStockState(string storeStatus)
        {
            if (storeStatus.Equals("offline"))
            {
                // Offline entries get the off-shelf mark and grey text (160, 160, 160 of 255).
                // Online entries get blue phone text (64, 162, 217) and orange date text (255,
                // 138, 0).
                outofStore_img.SetActive(true);
                store_phone_text.color = new Color(160f / 255f, 160f / 255f, 160f / 255f);
                store_mobile_text.color = new Color(160f / 255f, 160f / 255f, 160f / 255f);
                product_add_favorite_time_text.color = new Color(160f / 255f, 160f / 255f, 160f / 255f);
            }
            else if (storeStatus.Equals("online"))
            {
                outofStore_img.SetActive(false);
                store_phone_text.color = new Color(64f / 255f, 162f / 255f, 217f / 255f);
                store_mobile_text.color = new Color(64f / 255f, 162f / 255f, 217f / 255f);
                product_add_favorite_time_text.color = new Color(1f, 138f / 255f, 0f);
            }
        }
        public void setSelectState(bool _is_select)
        {
            // Keeps isSelected in step with the bound data, so the next tap toggles from the state
            // being shown.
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
        public PicturePara getPicturePara()
        {
            return picturetData.para;
        }

        private void OnButtonSelectClick()
        {
            isSelected = !isSelected;
            // Writes the new state into the data as well, so it survives cell recycling through
            // SetData.
            picturetData.is_select = isSelected;
            if (isSelected)
            {
                Debuger.Log("选中");
                seSelectBtn.GetComponent<Image>().sprite = SelectedSp;
                if (SelectedCellManager.selected_picture_data_list == null)
                {
                    SelectedCellManager.selected_picture_data_list = new List<Data>();
                }
                // The Contains check keeps each PictureData in the shared list at most once.
                if (!SelectedCellManager.selected_picture_data_list.Contains(picturetData))
                {
                    SelectedCellManager.selected_picture_data_list.Add(picturetData);
                }
            }
            else
            {
                if (SelectedCellManager.selected_picture_data_list == null)
                {
                    // With no list yet there is nothing to remove, and the count reset below is
                    // skipped.
                    return;
                }

                SelectedCellManager.selected_picture_data_list.Remove(picturetData);
                Debuger.Log("不选择");
                seSelectBtn.GetComponent<Image>().sprite = NoSelectedSp;
            }

            // Called after every add or remove on the shared list.
            SelectedCellManager.resetSelectedPictureDataNumber();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Same status handling as clickIconImage for taps anywhere on the cell, except that
            // Init receives no cell reference.
            if (picturetData.para.status.Equals("offline"))
            {
                string _wrong_tip = "该商品已下架 !";
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _wrong_tip, 1.0f));
            }
            else if (picturetData.para.status.Equals("online") && PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch] != null)
            {
                PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].ShowDetailUI();
                PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureSearch].Init(picturetData.para, product_icon_image.sprite);
            }
        }

        //加载图片
        public IEnumerator loadPictureImage()
        {
            // Waits frame by frame until data is bound, since OnEnable can start this coroutine
            // before SetData runs.
            while (picturetData == null)
            {
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForEndOfFrame();
            if (picturetData.para.pictureId != null)
            {
                // Cached thumbnails are named by picture id with a .jpg extension in the
                // persistent data folder.
                string fileName = path + picturetData.para.pictureId + ".jpg";
                if (File.Exists(fileName))
                {
                    WWW www = new WWW("file:///" + path + picturetData.para.pictureId + ".jpg");
                    yield return www;

                    if (www.error != null)
                    {
                        icon_load_state = DownloadState.DownloadError;
                        Debuger.Log(www.error);
                        www.Dispose();
                        yield break;
                    }
                    Texture2D tex = www.texture;
                    product_icon_image.type = Image.Type.Simple;
                    // The sprite covers the whole texture, with its pivot at the bottom-left
                    // corner.
                    product_icon_image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                    www.Dispose();
                    icon_load_state = DownloadState.Downloaded;
                }
                else if (TextureLoad.instance != null)
                {
                    // With no cached file, the cell is handed to TextureLoad, and the state
                    // becomes Downloaded right away rather than when that download ends.
                    TextureLoad.instance.DownloadImages(this);
                    icon_load_state = DownloadState.Downloaded;
                }
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
