/*
 * Static lists keep the selected product and picture items, shared by all lists and kept beyond
 * any single instance. The reset methods clear each item's is_select flag and then the list. The
 * number methods redraw the bottom bar and raise the matching event. The bar shows the combined
 * count and is visible only when that count is above zero. Static calls skip the bar until Awake
 * has set instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// 管理收藏夹和搜索列表中选中的商品、壁画，选中后底部显示选中数量栏(ComboBox)，可实景查看选中的商品
	/// </summary>
	public class SelectedCellManager : MonoBehaviour
	{
		public static SelectedCellManager instance;

		/// <summary>
		/// Entries are Data, but only ProductData entries have their flag cleared on reset.
		/// </summary>
		public static List<Data> selected_product_data_list = new List<Data>();
		public static List<Data> selected_picture_data_list = new List<Data>();

		//单个实景查看的商品
		public static ProductPara singleViewPara;

		//选中数量变化
		public static event Action SelectedCellNumberChanged;
		public static event Action SelectedcellPictureNnmChanged;

		public GameObject comboBox;         //底部选中数量栏
		public Text selected_num_text;      //选中数量
		public Button view_ar_btn;          //实景查看选中的商品

		void Awake()
		{
			instance = this;
		}

		void Start()
		{
			view_ar_btn.onClick.AddListener(viewSelectedAR);
			// The bar starts hidden even if selections already exist; it reappears on the next
			// count change.
			HideComboBox();
		}

		//清空选中的商品
		public static void resetSelectedProductData()
		{
			for (int i = 0; i < selected_product_data_list.Count; i++)
			{
				if (selected_product_data_list[i] is ProductData)
				{
					(selected_product_data_list[i] as ProductData).is_select = false;
				}
			}
			// Cleared only after the flags are reset, so the cells stop showing as selected.
			selected_product_data_list.Clear();
			resetSelectedProductDataNumber();
		}

		public static void resetSelectedPictureData()
		{
			for (int i = 0; i < selected_picture_data_list.Count; i++)
			{
				if (selected_picture_data_list[i] is PictureData)
				{
					(selected_picture_data_list[i] as PictureData).is_select = false;
				}
			}
			selected_picture_data_list.Clear();
			resetSelectedPictureDataNumber();
		}

		//选中数量改变后刷新底部栏
		public static void resetSelectedProductDataNumber()
		{
			refreshComboBox();
			if (SelectedCellNumberChanged != null)
			{
				SelectedCellNumberChanged();
			}
		}

		public static void resetSelectedPictureDataNumber()
		{
			refreshComboBox();
			if (SelectedcellPictureNnmChanged != null)
			{
				SelectedcellPictureNnmChanged();
			}
		}

		public void HideComboBox()
		{
			comboBox.SetActive(false);
		}

		private static void refreshComboBox()
		{
			if (instance == null)
			{
				return;
			}
			// Counts both lists: 2 products and 1 picture show "3" and keep the bar visible.
			int _num = selected_product_data_list.Count + selected_picture_data_list.Count;
			instance.selected_num_text.text = _num.ToString();
			instance.comboBox.SetActive(_num > 0);
		}

		//选中的商品优先，没有商品时查看选中的壁画
		private void viewSelectedAR()
		{
			if (selected_product_data_list.Count == 0 && selected_picture_data_list.Count == 0)
			{
				return;
			}
			// The mode is set even when ARUI is absent, in which case nothing opens and the bar
			// stays shown.
			ARContent.currentARContentEnum = ARContentEnum.MultipleRealView;
			if (ARUI.instance != null)
			{
				HideComboBox();
				ARUI.instance.gotoAR(true, null);
			}
		}
	}
}
