/*
 * Shows one store in a recycled scroller row. SetData fills the name, description and phone texts
 * and marks the images as not loaded. OnEnable then starts loadProductImage, which downloads the
 * store icon into its Image and, when a banner URL exists, the banner too. A failed or timed-out
 * download shows the "shibai" sprite from Resources and sets an error flag, and clicking the icon
 * button retries the icon. Clicking the row or the icon button opens the store detail interface
 * and passes it the store data plus the banner Image, or the icon Image when the store has no
 * banner URL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;
using Object = UnityEngine.Object;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;

namespace PelteVio
{
    public class CellStoreSearch : CellView,IPointerClickHandler
    {
        /// <summary>
        /// Set only by SetData; loadProductImage waits for it, and both click paths read its para.
        /// </summary>
        private StoreData storeData;
        public Text storeName;
        public Text store_describe;
        public Text store_phone;
        public Text store_mobile;
        public Image store_icon;
        public Image storeBanner;
        public Button store_phone_btn;
        public Button store_mobile_btn;
        /// <summary>
        /// NotStart after SetData, Downloading while a load runs or after it failed, Downloaded
        /// once either image succeeded; OnEnable only starts a load from NotStart.
        /// </summary>
        private DownloadState icon_load_state;
        public Button store_icon_btn;
        static string path;
        /// <summary>
        /// True when the icon download failed or timed out, which makes the icon button restart
        /// loadProductImage; isDownLoadError2 tracks the banner and only gates its own sprite
        /// assignment.
        /// </summary>
        private bool isDownLoadError;
		private bool isDownLoadError2;

        void OnEnable()
        {
            // Clearing both sprites first keeps a recycled row from showing the previous store's
            // pictures while the new ones load.
            if(icon_load_state==DownloadState.NotStart)
            {
                store_icon.sprite=null;
                storeBanner.sprite=null;
                icon_load_state=DownloadState.Downloading;
                StartCoroutine(loadProductImage());
            }
        }

        void Awake()
        {
            path=StaticFunction.GetPersistentDataPath();
        }

        private void Start()
        {
            // Retries a failed icon load, then opens the detail interface the same way
            // OnPointerClick does.
            store_icon_btn.onClick.AddListener(() => {
				if(isDownLoadError){
					StartCoroutine(loadProductImage());
				}
                UIManager.Instance.SetInterfaceForward(MainUI.instance.Store_Detail_UI,true);
                if(StoreDestailControl.instance!=null){
                    // A non-null banner URL means the detail view gets the banner Image, otherwise
                    // the icon Image; the Image is passed whether or not its sprite has finished
                    // loading.
                    if(storeData.para.storeBanner!=null){
                        Debuger.Log("storeBanner==>"+storeData.para.storeBanner);
                        StoreDestailControl.instance.Init(storeData.para,storeBanner);
                    }
                    else{
                       StoreDestailControl.instance.Init(storeData.para,store_icon); 
                    }
                }
                else{Debuger.Log("StoreDestailControl.instance is null!!");}
            });
        }

      

        public override void RefreshAllDataCellView()
        {
            this.SetData(storeData);
        }

        /// <summary>
        /// Casts data to StoreData, fills the texts, and lets CallPhoneFunction format the numbers,
        /// which also receives the phone buttons. It then puts icon_load_state back to NotStart so
        /// the next OnEnable downloads this store's images.
        /// </summary>
        public override void SetData(Data data)
        {
            storeData = data as StoreData;
            storeName.text = storeData.para.sellerName;
            store_describe.text = storeData.para.seller_describe;
            store_phone.text = CallPhoneFunction.instance.getPhone(storeData.para.store_phone, store_phone_btn);
            store_mobile.text = CallPhoneFunction.instance.getMobilePhone(storeData.para.store_mobile, store_mobile_btn,true);
			
			store_icon_btn.onClick.AddListener(() => {
				if(isDownLoadError){
					StartCoroutine(loadProductImage());
				}
			});

			
            
            icon_load_state=DownloadState.NotStart;
        }

        IEnumerator loadProductImage()
        {
            // Waits a frame at a time until SetData has supplied storeData, since OnEnable can
            // start this coroutine before any data is set.
            while (storeData == null)
            {
                yield return new WaitForEndOfFrame();
            }
            isDownLoadError = false;
            isDownLoadError2 = false;
            // One timer covers both waits: the banner loop continues from where the icon loop
            // stopped, so if overTime were 5 and the icon took 3, the banner would get about 2
            // more before being abandoned.
            float currentTime = 0f;
            WWW www = new WWW(storeData.para.seller_icon_url);
            WWW www2 = storeData.para.storeBanner != null ? new WWW(storeData.para.storeBanner) : null;

            while (!www.isDone)
            {
				if (currentTime > StaticFunctionList.overTime )
				{
					www.Dispose ();
					isDownLoadError = true;
                    store_icon.sprite=Resources.Load<Sprite>("shibai");
					break;
				}
				currentTime += StaticFunctionList.spanTime;
				yield return new WaitForSeconds(StaticFunctionList.spanTime);
            }
            while (www2 != null && !www2.isDone)
            {
				if (currentTime > StaticFunctionList.overTime )
				{
					www2.Dispose();
					isDownLoadError2 = true;
                    storeBanner.sprite=Resources.Load<Sprite>("shibai");
					break;
				}
				currentTime += StaticFunctionList.spanTime;
				yield return new WaitForSeconds(StaticFunctionList.spanTime);
            }


            // The !isDownLoadError checks keep a request already disposed by the timeout from
            // being read again; a finished request that reports an error gets the same failure
            // sprite.
            if (!isDownLoadError && www.error != null)
            {
                www.Dispose();
                store_icon.sprite=Resources.Load<Sprite>("shibai");
                isDownLoadError = true;
            }
            if (!isDownLoadError2 && www2 != null && www2.error != null)
            {
                www2.Dispose();
                storeBanner.sprite=Resources.Load<Sprite>("shibai");
                isDownLoadError2 = true;
            }

            if(!isDownLoadError && www.isDone)
            {
                Texture2D tex = www.texture;
                store_icon.type = Image.Type.Simple;
                // The sprite covers the whole downloaded texture, with its pivot at the
                // bottom-left corner (0,0).
                store_icon.sprite = Sprite.Create(tex,new Rect(0, 0, tex.width, tex.height),new Vector2(0,0));
                icon_load_state=DownloadState.Downloaded;
            }
            if(!isDownLoadError2 && www2 != null && www2.isDone)
            {
                Texture2D tex = www2.texture;
                storeBanner.type = Image.Type.Simple;
                storeBanner.sprite=Sprite.Create(tex,new Rect(0,0,tex.width,tex.height),new Vector2(0,0));
                icon_load_state=DownloadState.Downloaded;
            }

            yield return null;
        }

		/// <summary>
		/// Same navigation as the icon button's listener, minus the retry: the detail interface is
		/// shown before StoreDestailControl.instance is checked, and a missing instance only logs.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			Debuger.Log ("CellStoreSeach OnPointerClick ");
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Store_Detail_UI,true);
			if(StoreDestailControl.instance!=null)
			{
                if(storeData.para.storeBanner!=null){
                    Debuger.Log("storeBanner==>"+storeData.para.storeBanner);
                    StoreDestailControl.instance.Init(storeData.para,storeBanner);
                }
                else{
				    StoreDestailControl.instance.Init(storeData.para,store_icon);
                }
			}
			else{Debuger.Log("StoreDestailControl.instance is null!!");}
		}
	
	}
}
