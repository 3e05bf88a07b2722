/*
 * Shows one brand in a scroller cell: its name and an icon named by brand_icon_name. SetData sets
 * the name, stores brand_name as product_id and resets the icon state to NotStart. OnEnable starts
 * the load coroutine from that state, which reads path + icon name + ".jpg" when the file exists
 * and otherwise hands the cell to TextureLoad. OnDisable stops the coroutine and puts an
 * unfinished load back to NotStart, so the next OnEnable starts it again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EnhancedUI;
using System.IO;
using System.Collections.Generic;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	public class CellViewBrand : CellView
	{
		public BrandData brandData;
		public Text brand_text;
		public Image brand_icon_image;
		private DownloadState icon_load_state;
		/// <summary>
		/// Static and shared by every brand cell; each Awake writes the same persistent data path
		/// into it.
		/// </summary>
		private static string path;

		void Awake(){
			//图片的本地路径
			path = StaticFunction.GetPersistentDataPath ();
		}
		void OnDisable()
		{
			StopAllCoroutines ();
			// A load stopped here starts again on the next OnEnable.
			if (icon_load_state == DownloadState.Downloading) {
				icon_load_state = DownloadState.NotStart;
			}
		}

		void OnEnable()
		{
			Debuger.Log ("OnEnable in cell view brand!!");
			if (icon_load_state == DownloadState.NotStart) {
				// Clears the old icon so a recycled cell does not show the previous brand while
				// loading.
				brand_icon_image.sprite = null;
				icon_load_state = DownloadState.Downloading;
				StartCoroutine (loadProductImage());
			} 
		}

		public override void SetData (Data _data)
		{
			Debuger.Log ("SetData in cell brand view !!");
			base.SetData (_data);
			brandData = _data as BrandData;
			brand_text.text = brandData.brand_name;

			product_id = brandData.brand_name;
			icon_load_state = DownloadState.NotStart;
		}

		public BrandData GetBandData(){
			return brandData;
		}

		public override void RefreshAllDataCellView ()
		{
			// Re-running SetData sets the icon state back to NotStart, so the icon reloads on the
			// next OnEnable.
			SetData (brandData);
		}

		#region 本地/网络 图片加载
		public IEnumerator loadProductImage()
		{
			// Waits frame by frame in case OnEnable ran before SetData gave the cell a brand.
			while (brandData == null) {
				yield return new WaitForEndOfFrame ();
			}
			//显示图片
			Debuger.Log ("load product image brandData.brand_icon_name==" + brandData.brand_icon_name);
			if (brandData.brand_icon_name != null)
			{	
				//检查是否有本地图片文件
				string fileName = path + brandData.brand_icon_name + ".jpg";
				if (File.Exists(fileName)) {

					Debuger.Log ("File Exist local: " + fileName);

					WWW www = new WWW("file:///" + path + brandData.brand_icon_name + ".jpg");
					yield return www;
					if (www.error != null) {
						icon_load_state = DownloadState.DownloadError;
						Debuger.Log(www.error);
						www.Dispose ();
						yield break;
					}
					Texture2D tex = www.texture;
					brand_icon_image.type = Image.Type.Simple;
					brand_icon_image.sprite  = Sprite.Create( tex , new Rect( 0, 0, tex.width, tex.height) , new Vector2 (0, 0) );

					www.Dispose ();

					icon_load_state = DownloadState.Downloaded;
				} else {//没有则下载网络图片
					
					if(TextureLoad.instance != null)
					{
						TextureLoad.instance.DownloadImages (this);
						// Set as soon as the cell is handed to TextureLoad, not when the image
						// arrives.
						icon_load_state = DownloadState.Downloaded;
						Debuger.Log ("2222222222222222222");
					}
				}
				yield return new WaitForEndOfFrame ();
			}else{
				Debuger.Log ("brandData.brand_icon_name =========null111111111111");
			}
				


		}
		#endregion
	}
}
