/*
 * Shows one product in a scroller cell: its name, seller, favorite date, phone numbers, address,
 * stock state, like count and icon. SetData fills every field from a ProductData and resets the
 * icon state to NotStart, and OnEnable then starts the icon coroutine, which reads a cached jpg
 * from the persistent path or hands the cell to TextureLoad. The select button flips
 * productData.is_select and adds or removes the data in the static SelectedCellManager list. A
 * click on the cell or on its icon opens the search detail panel for online products and shows a
 * message for offline ones.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using System.IO;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	public class CellProduct : CellView, IPointerClickHandler
	{
		/// <summary>
		/// Filled by SetData through an "as" cast, so it is null until SetData runs or when the
		/// data is not a ProductData.
		/// </summary>
		public ProductData productData;

		public Text productName_text;

		public Image product_icon_image;

		public Text product_brand_text;
		public Text product_add_favorite_time_text;

		public Text store_phone_text;
		public Text store_mobile_text;
		public Text seller_text;
		public Button store_phone_btn;
		public Button store_mobile_btn;

		//商品模型文字状态图片
		public Sprite modelhave_01;
		public Sprite modelhave_02;
		public Sprite no_model_01;
		public Sprite no_model_02;
		public Image Model_Judge;
		//商品缺货图片
		public GameObject outofStore_img;

		//商品条目中的商品图片按钮
		public Button product_icon_image_Btn;

		public Button seSelectBtn;
		public Sprite SelectedSp;
		public Sprite NoSelectedSp;
		/// <summary>
		/// Mirrors productData.is_select; the select button flips this field and copies it back to
		/// the data.
		/// </summary>
		private bool isSelected;

		public Text favorite_num_text;
		void Awake(){
		
		//图片的本地路径
			path = StaticFunction.GetPersistentDataPath ();
		}
		void Start()
		{
			seSelectBtn.onClick.AddListener(OnButtonSelectClick);

			product_icon_image_Btn.onClick.AddListener( clickIconImage );
		}

		public override void RefreshCellView()
		{	
			// Updates only the select sprite, the stock colors and the like count; the texts and
			// the icon stay as they are.
			setSelectState (productData.is_select);

			//刷新状态
			if (productData.para.status != null) 
			{
				ProductStockState (productData.para.status);
			}

			//刷新喜欢数量显示
			if (favorite_num_text != null) {
				favorite_num_text.text = productData.para.likeNum.ToString ();
			}
		}

		public override void RefreshAllDataCellView ()
		{
			// Re-runs SetData with the data the cell already holds, which also sets the icon state
			// back to NotStart.
			SetData (productData);
		}

		#region 本地/网络 图片加载
		/// <summary>
		/// Static, so every product cell shares one path; each Awake writes the same persistent
		/// data path into it.
		/// </summary>
		private static string path;
		/// <summary>
		/// NotStart after SetData, Downloading while the coroutine runs, then Downloaded or
		/// DownloadError; OnEnable starts a load only from NotStart.
		/// </summary>
		DownloadState icon_load_state;

		void OnEnable ()
		{
			// Reacts only to NotStart, so re-enabling a cell whose icon has already loaded or
			// failed does not load it again.
			if (icon_load_state == DownloadState.NotStart) {

				icon_load_state = DownloadState.Downloading;

				// Clears the icon first so the previous product's picture is not shown while the
				// new one loads.
				product_icon_image.sprite = null;
				StartCoroutine (loadProductImage ());
			} 
		}

		public override void SetData(Data _data)
		{
			base.SetData(_data);

			productData = _data as ProductData;
			Debuger.Log ("set data for " + productData.para.product_name  + " , save time : " + productData.para.add_favorite_time.ToShortDateString() + " == " + productData.para.add_favorite_time.ToString());
			setSelectState (productData.is_select);
			Debuger.Log ("selected state is1111111111111 " + productData.is_select);

			productName_text.text = productData.para.product_name;

			product_id = productData.para.product_id;

			product_brand_text.text =  productData.para.seller;

			product_add_favorite_time_text.text = productData.para.add_favorite_time.ToShortDateString();

			store_phone_text.text = CallPhoneFunction.instance.getPhone (productData.para.store_phone, store_phone_btn);
			store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone (productData.para.store_mobile, store_mobile_btn, true);
			seller_text.text = productData.para.storeAddress;

			// Lets the next OnEnable load the icon for this product.
			icon_load_state = DownloadState.NotStart;
			//刷新状态
			if (productData.para.status != null) 
			{
				ProductStockState (productData.para.status);
			}
				
			//刷新喜欢数量显示
			if (favorite_num_text != null) {
				favorite_num_text.text = productData.para.likeNum.ToString ();
			}
		}

		///cell中商品图片按钮的响应事件
		private void clickIconImage()
		{
			//该商品已下架
			if (productData.para.status.Equals ("offline")) {
				string _news = "该商品已下架 !";
				StartCoroutine (MainUI.instance.SetObjFalse (MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, _news, 1));

			} else if (productData.para.status.Equals ("online")) {//该商品属于在线
				// Checked for Unity truthiness, so a missing or destroyed detail panel is skipped
				// instead of being opened.
				if (ProductDetails.productDetailsDict [ProductDetails.ProductDetailsType.productSearch]) {

					ProductDetails.productDetailsDict [ProductDetails.ProductDetailsType.productSearch].ShowDetailUI ();
					// Passes the sprite already on the cell, so the panel gets the same icon the
					// list shows, or null if it has not loaded yet.
					ProductDetails.productDetailsDict [ProductDetails.ProductDetailsType.productSearch].Init (productData.para, product_icon_image.sprite);

				}
			}
		}		
		/// <summary>
		/// Only "offline" and "online" change the look; any other value changes nothing.
		/// </summary>
		public void ProductStockState(string storeStatus){
			Debuger.Log ("storestatus:" + storeStatus);

			if(storeStatus.Equals("offline")){
				Debuger.Log ("storestatus11111:" + storeStatus);
				outofStore_img.SetActive (true);
				// Offline turns both phone texts and the favorite date gray (160,160,160); online
				// restores their own colors.
				store_phone_text.color = new Color32 (160, 160, 160, 255);
				store_mobile_text.color = new Color32 (160, 160, 160, 255);
				product_add_favorite_time_text.color = new Color32 (160, 160, 160, 255);

				// The "have model" sprite needs both isRealViewReady and hasRealView; the 02
				// sprites belong to offline and the 01 sprites to online.
				if (productData.para.isRealViewReady  && productData.para.hasRealView) {
					Model_Judge.sprite = modelhave_02;
				} else {
					Model_Judge.sprite = no_model_02;
				}
			}else if (storeStatus.Equals ("online")) {
				Debuger.Log ("storestatus22222:" + storeStatus);
				outofStore_img.SetActive (false);

				store_phone_text.color = new Color32 (64,162,217,255);
				store_mobile_text.color = new Color32 (64,162,217,255);
				product_add_favorite_time_text.color = new Color32 (255,138,0,255);
				if (productData.para.isRealViewReady && productData.para.hasRealView) {
					Model_Judge.sprite = modelhave_01;
				} else {
					Model_Judge.sprite = no_model_01;
				}
			}else if (storeStatus == null) {
				Debuger.Log ("storestatus3333:" + storeStatus);
			}

		}
		public IEnumerator loadProductImage()
		{
			// OnEnable can run before SetData, so the coroutine waits frame by frame until a
			// product is set.
			while (productData == null) {
				yield return new WaitForEndOfFrame ();
			}

			yield return new WaitForEndOfFrame ();

			//显示图片
			if (productData.para.product_id != null) 
			{	
				//检查是否有本地图片文件
				string fileName = path + productData.para.product_id + ".jpg";
				if (File.Exists(fileName)) {

					string url = "file:///" + path + productData.para.product_id + ".jpg";

					WWW www = new WWW(url);
					yield return www;
					if (www.error != null) {
						icon_load_state = DownloadState.DownloadError;
						Debuger.Log(www.error);
						www.Dispose ();
						yield break;
					}
					Texture2D tex = www.texture;
					product_icon_image.type = Image.Type.Simple;
					// The sprite covers the whole texture, and its pivot (0,0) is the bottom-left
					// corner.
					product_icon_image.sprite  = Sprite.Create( tex , new Rect( 0, 0, tex.width, tex.height) , new Vector2 (0, 0) );

					www.Dispose ();

					icon_load_state = DownloadState.Downloaded;
				} else {//下载网络图片
					if(TextureLoad.instance != null)
					{
						TextureLoad.instance.DownloadImages (this);
						// Marked Downloaded as soon as the cell is handed to TextureLoad, not when
						// that download finishes.
						icon_load_state = DownloadState.Downloaded;
					}
				}
				yield return new WaitForEndOfFrame ();
			}
		}
		#endregion
		/// <summary>
		/// Changes the field and the sprite but leaves the shared SelectedCellManager list as it
		/// is.
		/// </summary>
		public void setSelectState(bool _is_select)
		{
			isSelected = _is_select;

			//被选择到就是true,Sp就是选中的图像，否则Sp是未选中的图像
			if (_is_select) {
				seSelectBtn.GetComponent<Image>().sprite = SelectedSp;
			} else {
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
			// The data object keeps the state, so a recycled cell can show it again through
			// setSelectState.
			productData.is_select = isSelected;

			if(isSelected)
			{
				Debuger.Log("选中");
				seSelectBtn.GetComponent<Image>().sprite = SelectedSp;

				//新的管理选中的方式
				if (SelectedCellManager.selected_product_data_list == null) {

					SelectedCellManager.selected_product_data_list = new List<Data> ();
				}

				// Contains guards against adding the same data object twice.
				if (!SelectedCellManager.selected_product_data_list.Contains (productData)) {
					
					SelectedCellManager.selected_product_data_list.Add(productData);
				} else {
					Debuger.Log ("productData :" + productData.para.product_name + " , is already selected!");
				}
			} 
			else 
			{
				if (SelectedCellManager.selected_product_data_list == null) {
					// With no list yet there is nothing to remove, so the method returns before
					// the count reset.
					return;
				}

				SelectedCellManager.selected_product_data_list.Remove (productData);

				Debuger.Log("不选择");
				seSelectBtn.GetComponent<Image>().sprite = NoSelectedSp;
			}
			//新的管理选中的形式
			SelectedCellManager.resetSelectedProductDataNumber ();
		}

		/// <summary>
		/// Runs the same offline/online branching as clickIconImage, for clicks anywhere on the
		/// cell.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			//该商品已下架
			if(productData.para.status.Equals("offline")){
				string _news = "该商品已下架 !";
				StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,MainUI.instance.Wrong_code_newsText,_news,1));
			}else if (productData.para.status.Equals ("online")){//该商品属于在线
				if (ProductDetails.productDetailsDict [ProductDetails.ProductDetailsType.productSearch]) {


					ProductDetails.productDetailsDict [ProductDetails.ProductDetailsType.productSearch].ShowDetailUI ();
					ProductDetails.productDetailsDict [ProductDetails.ProductDetailsType.productSearch].Init (productData.para, product_icon_image.sprite);

				}
			}
		}

	}
}
