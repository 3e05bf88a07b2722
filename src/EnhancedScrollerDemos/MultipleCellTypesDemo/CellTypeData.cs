/*
 * Defines the records the scrollers display, one Data subclass per cell kind. Each constructor
 * stamps its own DataType value, so other code can branch on dataType instead of testing the
 * runtime type. The Store, Product, Picture and FurnitureSuit records wrap a parameter object and
 * carry a selection flag and an icon download state. BrandData also derives an icon name from its
 * URL.
 */
using System;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	public class BrandData: Data
	{
		public string brand_name;
		public string brand_icon_name;
		public string brand_icon_url;

		public DownloadState icon_download_state;
		
		public BrandData ()
		{
			dataType = DataType.BrandData;
		}
		
		public BrandData (string _name, string _icon_name, string _url)
		{
			Debuger.Log ("Data, create BrandData");
			
			
			Debuger.Log ("Url: " + _url);
			dataType = DataType.BrandData;
			brand_name = _name;
			
			if (_url != null) {
				// Splitting on both '/' and '.' makes the second-to-last piece the file name
				// without its extension: "a/b/icon.png" gives [a, b, icon, png], length 4, so the
				// name is piece 2, "icon".
				string[] _url_para_lst = _url.Split ('/', '.');
				int length = _url_para_lst.Length;
				
				if (length >= 2) {
					brand_icon_name = _url_para_lst [length - 2];
				} else if (length == 1) {
					brand_icon_name = _url_para_lst [0];
				} else {
					brand_icon_name = _url;
					
				}
				
				Debuger.Log ("brand icon name :" + _icon_name);
				
			} else {
				Debuger.Log ("brand icon url is null");
				
			}
			// The URL is stored even when it is null, in which case brand_icon_name stays unset.
			brand_icon_url = _url;
		}
	}

	public class StoreData: Data
	{
		public StorePara para;
		public bool is_select;
		public DownloadState icon_download_state;
		
		public StoreData ()
		{
			dataType = DataType.StoreData;
		}
		
		public StoreData (StorePara _para)
		{
			dataType = DataType.StoreData;
			para = _para;
		}
		
	}
	
	public class ProductData: Data
	{
		public ProductPara para;
		public bool is_select;
		public DownloadState icon_download_state;
		
		public ProductData ()
		{
			dataType = DataType.ProductData;
		}
		
		public ProductData (ProductPara _para)
		{
			dataType = DataType.ProductData;
			para = _para;
		}
		
	}
	
	public class PictureData: Data
	{
		public PicturePara para;
		public bool is_select;
		public DownloadState icon_download_state;
		
		public PictureData ()
		{
			dataType = DataType.PictureData;
		}
		
		public PictureData (PicturePara _para)
		{
			dataType = DataType.PictureData;
			para = _para;
		}
		
	}
	
	public class FurnitureSuitData: Data
	{
		public FurnitureSuitPara para;
		public bool is_select;
		public DownloadState icon_download_state;
		
		public FurnitureSuitData ()
		{
			dataType = DataType.FurnitureSuitData;
		}
		
		public FurnitureSuitData (FurnitureSuitPara _para)
		{
			dataType = DataType.FurnitureSuitData;
			para = _para;
		}
		
	}

	public class ScrHotBannerData : Data {
		/// <summary>
		/// Only stored here; the parameterless constructor leaves it false.
		/// </summary>
		public bool reload;

		public ScrHotBannerData ()
		{
			dataType = DataType.ScrHotBannerData;
		}

		public ScrHotBannerData (bool _reload)
		{
			dataType = DataType.ScrHotBannerData;
			reload = _reload;
		}
	}

	public class MiddleBtnBgData : Data {

		public MiddleBtnBgData()
		{
			dataType = DataType.MiddleBtnBgData;
		}
	}


	public class EmptyPrefabData : Data {
		public EmptyPrefabData()
		{
			dataType = DataType.emptyPrefabdDta;
		}
	}
}
