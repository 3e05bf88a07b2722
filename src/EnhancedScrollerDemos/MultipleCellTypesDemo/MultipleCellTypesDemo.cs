/*
 * Drives a favorites list in an EnhancedScroller that switches between a product tab and a picture
 * tab. As the scroller's delegate, it takes cell count, size and views from whichever list _data
 * points at. Each tab's list is built from DBManager by a coroutine and cached, with per-tab flags
 * for loaded, loading and show-when-done. Selection lives in SelectedCellManager's shared lists,
 * which the select-all button, single-cell change events and the delete dialog read and empty.
 * Deleting removes the selected records from the database and from _data, then refreshes the
 * scroller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine.UI;
using System;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
    /// <summary>
    /// This is an example of a scroller that uses multiple cell prefabs
    /// to show a variety of data for each cell.
    /// 
    /// Notice there is no simple inheritance. Each cell type inherits from
    /// EnhancedScrollerCellView, and there is no concept of complicated sub-classing.
    /// The scroller simply calls for a cell identifier when it needs a new cell.
    /// </summary>

    public class MultipleCellTypesDemo : MonoBehaviour, IEnhancedScrollerDelegate
	{
		/// <summary>
		/// Set in Start to the running instance; nothing here clears it.
		/// </summary>
		public static MultipleCellTypesDemo Instance;

        /// <summary>
        /// Null means no tab is current, so the next display call for either tab is never skipped
        /// by its early return.
        /// </summary>
        public FavoriteUIDisplayEnum currentDisplayEnum = FavoriteUIDisplayEnum.Null;
		
        /// <summary>
        /// Starts empty in Start, then is pointed at whichever cached tab list is shown; the
        /// delegate methods index it directly.
        /// </summary>
        private SmallList<Data> _data;
		public SmallList<Data> product_data_by_time;
		public SmallList<Data> picture_data_by_time;
		/// <summary>
		/// Per tab, load_* means the cached list is built, loading_* means its coroutine is
		/// running, and display_when_finish_* means the coroutine should hand its list to the
		/// scroller when it ends.
		/// </summary>
		private bool load_data_byproduct = false;
		private bool display_when_finish_load_data_byproduct = false;
		private bool loading_data_byproduct = false;
		
		private bool load_data_bypicture = false;
		private bool display_when_finish_load_data_bypicture = false;
		private bool loading_data_bypicture = false;

        public EnhancedScroller scroller;
        public EnhancedScrollerCellView pictureCellViewPrefab;
        public EnhancedScrollerCellView productCellViewPrefab;

        public string resourcePath;
		
		public Image product_display_status, picture_display_status;
		public Text product_text_display_status, picture_text_display_status;
		
		/// <summary>
		/// When true, the next OnEnable reloads the product tab if no tab is current, then clears
		/// the flag.
		/// </summary>
		public bool _need_reload_all_data = false;

        public Button delete_btn;

        public GameObject ensureDeleteUi;
        public Button oKBtn;
        public Button cancleBtn;

		public Sprite SelectedAllProductSprite;
		public Sprite NoSelectedAllProductSprite;
		/// <summary>
		/// True once the button has selected everything; a single-cell change or
		/// cancelSelectedAllState sets it back to false.
		/// </summary>
		private bool is_select_all;
		public Button select_all_btn;

        void Start()
	    { 
			Instance = this;
	        _data = new SmallList<Data>();
	        // The delegate must be set before displayProductDataByTime, since that call can reload
	        // the scroller.
	        scroller.Delegate = this;
			
			displayProductDataByTime();
			
			select_all_btn.onClick.AddListener(selectedAll);
			delete_btn.onClick.AddListener(activeEnsureDeleteInterface);
			cancleBtn.onClick.AddListener(disActiveEnsureDeleteInterface);
			
			// Listeners run in the order they were added, so the confirmation panel closes before
			// the selected items are removed.
			oKBtn.onClick.AddListener(disActiveEnsureDeleteInterface);
			oKBtn.onClick.AddListener(removeSelectedProductDatas);
        }

        public void OnEnable()
		{
			Debuger.Log("Inside celltypedemos onenable!");
			// Active views are redrawn on every enable, before any reload below.
			scroller.RefreshActiveCellViews ();
			if(_need_reload_all_data)
			{
				// Only a Null tab triggers the reload. refreshData leaves the tab Null, so calling
				// it and then setting _need_reload_all_data makes the next enable load products
				// from the database again.
				if(currentDisplayEnum == FavoriteUIDisplayEnum.Null)
				{
		            displayProductDataByTime();
					DisplayStatus("product");
				}
				else
				{
		            Debuger.Log("currentDisplayEnum is " + currentDisplayEnum);
					
				}
				
				_need_reload_all_data = false;
			}
			// The delete confirmation is always hidden on enable.
			disActiveEnsureDeleteInterface();
		}
		
		/// <summary>
		/// Both branches do the same reset: the tab becomes Null, every loading flag is cleared and
		/// both cached lists are emptied, so the next display call starts a new database load. When
		/// no tab is current, nothing changes.
		/// </summary>
		public void refreshData()
		{
			if(currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct)
			{
				currentDisplayEnum = FavoriteUIDisplayEnum.Null;
				load_data_byproduct = false;
				display_when_finish_load_data_byproduct = false;
				loading_data_byproduct = false;
				
				load_data_bypicture = false;
				display_when_finish_load_data_bypicture = false;
				loading_data_bypicture = false;
				
				if(product_data_by_time != null)
				{
					product_data_by_time.Clear();
				}
				if(picture_data_by_time != null)
				{
					picture_data_by_time.Clear();
				}
			}
			else if(currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture)
			{
				currentDisplayEnum = FavoriteUIDisplayEnum.Null;
				load_data_byproduct = false;
				display_when_finish_load_data_byproduct = false;
				loading_data_byproduct = false;
				
				load_data_bypicture = false;
				display_when_finish_load_data_bypicture = false;
				loading_data_bypicture = false;
				
				if(product_data_by_time != null)
				{
					product_data_by_time.Clear();
				}
				if(picture_data_by_time != null)
				{
					picture_data_by_time.Clear();
				}
			}
		}
		
		/// <summary>
		/// Any string other than "product" counts as the picture tab. The two labels swap the same
		/// pair of colors, so the active tab's label gets the first one.
		/// </summary>
		public void DisplayStatus(string str)
		{
			if(str.Equals("product"))
			{
				product_text_display_status.color = new Color(84f / 255f, 69f / 255f, 179f / 255f);
				picture_text_display_status.color = new Color(99f / 255f, 99f / 255f, 99f / 255f);
			}
			else
			{
				product_text_display_status.color = new Color(99f / 255f, 99f / 255f, 99f / 255f);
				picture_text_display_status.color = new Color(84f / 255f, 69f / 255f, 179f / 255f);
			}
		}
		
		/// <summary>
		/// Asking for the tab already shown does nothing, so the selection is not reset and no load
		/// restarts.
		/// </summary>
		public void displayProductDataByTime()
		{
			if(currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct)
			{
				return;
			}
			DisplayStatus("product");
			SelectedCellManager.resetSelectedProductData();
			
			currentDisplayEnum = FavoriteUIDisplayEnum.ByProduct;
			// There are three cases. If the list is cached and idle, it is shown at once. If it is
			// still loading, the running coroutine is told to show it. If it was never loaded, a
			// coroutine is started with the show flag set.
			if(load_data_byproduct)
			{
				if(loading_data_byproduct)
				{
					display_when_finish_load_data_byproduct = true;
					// Clearing the picture flag stops a picture load that finishes later from
					// replacing this tab's list in the scroller.
					display_when_finish_load_data_bypicture = false;
				}
				else
				{
					display_when_finish_load_data_bypicture = false;
					_data = product_data_by_time;
					scroller.ReloadData();
				}
			}
			else
			{
				display_when_finish_load_data_byproduct = true;
				display_when_finish_load_data_bypicture = false;
				StartCoroutine(loadProductDataThreadByTime());
			}
		}
		
		/// <summary>
		/// Mirror of displayProductDataByTime for the picture tab, with the same early return and
		/// the same three cases.
		/// </summary>
		public void displayPictureDataByTime()
		{
			if(currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture)
			{
				return;
			}
			DisplayStatus("picture");
			SelectedCellManager.resetSelectedPictureData();
			
			currentDisplayEnum = FavoriteUIDisplayEnum.ByPicture;
			if(load_data_bypicture)
			{
				if(loading_data_bypicture)
				{
					display_when_finish_load_data_byproduct = false;
					display_when_finish_load_data_bypicture = true;
				}
				else
				{
					display_when_finish_load_data_byproduct = false;
					_data = picture_data_by_time;
					scroller.ReloadData();
				}
			}
			else
			{
				display_when_finish_load_data_byproduct = false;
				display_when_finish_load_data_bypicture = true;
				StartCoroutine(loadPictureDataThreadByTime());
			}
		}

		/// <summary>
		/// Polls at each frame end until DBManager and its db exist, then wraps each ProductPara in
		/// a ProductData, keeping the order the database returned.
		/// </summary>
		IEnumerator loadProductDataThreadByTime()
		{
			loading_data_byproduct = true;
			while(DBManager.instance == null)
			{
				yield return new WaitForEndOfFrame();
			}
			while(DBManager.instance.db == null)
			{
				yield return new WaitForEndOfFrame();
			}
			List<ProductPara> _list = DBManager.instance.getProductParaList();
			
			int length = _list.Count;
			
			// A new list object is built on each load. _data switches to it only if this tab still
			// wants it, and the other tab's display call can cancel that.
			product_data_by_time = new SmallList<Data>();
			for(int i = 0; i < length; ++ i)
			{
				product_data_by_time.Add(new ProductData(_list[i]));
			}
			
			if(display_when_finish_load_data_byproduct)
			{
				_data = product_data_by_time;
				scroller.ReloadData();
			}
			
			loading_data_byproduct = false;
			// From here on, displayProductDataByTime shows the cached list directly instead of
			// starting a coroutine.
			load_data_byproduct = true;
			
			if(DBManager.instance != null)
			{
				DBManager.instance.syncFavoriteFurnitureData(this);
			}

		}

		/// <summary>
		/// Same steps as the product loader, but it builds PictureData records and calls the
		/// picture sync.
		/// </summary>
		IEnumerator loadPictureDataThreadByTime()
		{
			loading_data_bypicture = true;
			while(DBManager.instance == null)
			{
				yield return new WaitForEndOfFrame();
			}
			while(DBManager.instance.db == null)
			{
				yield return new WaitForEndOfFrame();
			}
			List<PicturePara> _list = DBManager.instance.getPictureParaList();
			
			int length = _list.Count;
			
			picture_data_by_time = new SmallList<Data>();
			for(int i = 0; i < length; ++ i)
			{
				picture_data_by_time.Add(new PictureData(_list[i]));
			}
			
			if(display_when_finish_load_data_bypicture)
			{
				_data = picture_data_by_time;
				scroller.ReloadData();
			}
			
			
			loading_data_bypicture = false;
			load_data_bypicture = true;
			
			if(DBManager.instance != null)
			{
				DBManager.instance.syncFavoritePictureData(this);
			}

		}
		
        #region EnhancedScroller Handlers
        /// <summary>
        /// Called by the scroller; the count follows whatever list _data points at, so it changes
        /// when tabs switch.
        /// </summary>
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _data.Count;
        }

        /// <summary>
        /// Every branch returns 260, so all cells share one size whatever their type.
        /// </summary>
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            if (_data[dataIndex] is ProductData) return 260;
			if (_data[dataIndex] is PictureData) return 260;
            return 260;
        }

        /// <summary>
        /// A PictureData item gets a view from the picture prefab; any other item gets a product
        /// view and is read as ProductData. The view's object name includes the item's name.
        /// </summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {

			CellView cellView;

            // if the data point is a PictureData, then show the picture cell view
            if (_data[dataIndex] is PictureData)
            {
				// get a reference to the cell identifier view
				cellView = scroller.GetCellView(pictureCellViewPrefab) as CellPicture;
            	cellView.name = "[Picture] " + (_data[dataIndex] as PictureData).para.pictureName;
			}
            else
            {
                // otherwise, show the product cell view
				// get a reference to the cell identifier view
				cellView = scroller.GetCellView(productCellViewPrefab) as CellProduct;
            	cellView.name = "[Product] " + (_data[dataIndex] as ProductData).para.product_name;
			}

            // pass the data to the cell view
            cellView.SetData(_data[dataIndex]);

            return cellView;

        }


		/// <summary>
		/// The flag is passed before it is toggled, and setAllSelectedOrNot treats false as "select
		/// everything" and true as "clear". Starting from false, every item is selected, the flag
		/// becomes true, the button shows the selected sprite and onSelectedSingle is subscribed.
		/// </summary>
		public void selectedAll()
		{
			setAllSelectedOrNot(is_select_all);
			is_select_all = !is_select_all;
			setSelectAllState();
		}
		
		/// <summary>
		/// Runs when the shared selection count changes while select-all is on. It drops the
		/// select-all state and unsubscribes itself, so it reacts only to the first change.
		/// </summary>
		public void onSelectedSingle()
		{
			is_select_all = false;
			setSelectAllState();
			
			if(currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct)
			{
				SelectedCellManager.SelectedCellNumberChanged -= onSelectedSingle;
			}
			else if(currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture)
			{
				SelectedCellManager.SelectedcellPictureNnmChanged -= onSelectedSingle;
			}
		}
		
		/// <summary>
		/// Subscribes only while select-all is on, and only to the current tab's event; the other
		/// branch only swaps the sprite.
		/// </summary>
		public void setSelectAllState()
		{
			if(is_select_all)
			{
				select_all_btn.GetComponent<Image>().sprite = SelectedAllProductSprite;
				if(currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct)
				{
					SelectedCellManager.SelectedCellNumberChanged += onSelectedSingle;
				}
				else if(currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture)
				{
					SelectedCellManager.SelectedcellPictureNnmChanged += onSelectedSingle;
				}
			}
			else
			{
				select_all_btn.GetComponent<Image>().sprite = NoSelectedAllProductSprite;
			}
		}
		
		/// <summary>
		/// Drops the select-all look without touching item flags or the shared lists.
		/// </summary>
		public void cancelSelectedAllState()
		{
			if(is_select_all)
			{
				is_select_all = false;
				select_all_btn.GetComponent<Image>().sprite = NoSelectedAllProductSprite;
			}
		}
		
		/// <summary>
		/// Works only on the current tab and returns early when _data is empty.
		/// </summary>
		public void setAllSelectedOrNot(bool _selected_all)
		{
			if(currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct)
			{
				int len = _data.Count;
				if(len == 0)
				{
					return;
				}
				// Selecting marks each matching record and adds it to the shared list unless it is
				// already there, so repeating select-all adds no duplicates.
				if(!_selected_all)
				{
					
					if(SelectedCellManager.selected_product_data_list == null)
					{
						SelectedCellManager.selected_product_data_list = new List<Data>();
					}

					for(int i = 0; i < len; ++ i)
					{
						if(_data[i].dataType == Data.DataType.ProductData)
						{
							(_data[i] as ProductData).is_select = true;
							if(!SelectedCellManager.selected_product_data_list.Contains(_data[i]))
							{
								SelectedCellManager.selected_product_data_list.Add(_data[i]);
							}
						}
					}
					
					SelectedCellManager.resetSelectedProductDataNumber();
					
					scroller.RefreshActiveCellViews();
					
				}
				else
				{
					// Clearing unsubscribes first, then empties the shared list.
					SelectedCellManager.SelectedCellNumberChanged -= onSelectedSingle;
					
					
					if(SelectedCellManager.selected_product_data_list != null && 
						SelectedCellManager.selected_product_data_list.Count != 0)
					{
						int _total_num = SelectedCellManager.selected_product_data_list.Count;
						// The count is read once and index 0 is removed on each pass: a list of 3
						// takes three passes, clears each record's flag and ends empty.
						for(int i = 0; i < _total_num; ++ i)
						{
							if(SelectedCellManager.selected_product_data_list[0].dataType == Data.DataType.ProductData)
							{
								(SelectedCellManager.selected_product_data_list[0] as ProductData).is_select = false;
							}
							SelectedCellManager.selected_product_data_list.RemoveAt(0);
						}
						SelectedCellManager.resetSelectedProductDataNumber();
					
						scroller.RefreshActiveCellViews();
					}
					
				}
			}
			else if(currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture)
			{
				int len = _data.Count;
				if(len == 0)
				{
					return;
				}
				if(!_selected_all)
				{
					
					if(SelectedCellManager.selected_picture_data_list == null)
					{
						SelectedCellManager.selected_picture_data_list = new List<Data>();
					}

					for(int i = 0; i < len; ++ i)
					{
						if(_data[i].dataType == Data.DataType.PictureData)
						{
							(_data[i] as PictureData).is_select = true;
							if(!SelectedCellManager.selected_picture_data_list.Contains(_data[i]))
							{
								SelectedCellManager.selected_picture_data_list.Add(_data[i]);
							}
						}
					}
					
					SelectedCellManager.resetSelectedPictureDataNumber();
					
					scroller.RefreshActiveCellViews();
					
				}
				else
				{
					SelectedCellManager.SelectedcellPictureNnmChanged -= onSelectedSingle;

					
					if(SelectedCellManager.selected_picture_data_list != null && 
						SelectedCellManager.selected_picture_data_list.Count != 0)
					{
						int _total_num = SelectedCellManager.selected_picture_data_list.Count;
						for(int i = 0; i < _total_num; ++ i)
						{
							if(SelectedCellManager.selected_picture_data_list[0].dataType == Data.DataType.PictureData)
							{
								(SelectedCellManager.selected_picture_data_list[0] as PictureData).is_select = false;
							}
							SelectedCellManager.selected_picture_data_list.RemoveAt(0);
						}
						SelectedCellManager.resetSelectedPictureDataNumber();
					
						scroller.RefreshActiveCellViews();
					}
					
				}
			}
		}

        /// <summary>
        /// For the current tab, each selected record is deleted from the database when DBManager
        /// exists and removed from _data. The scroller is then refreshed with the tab's reset
        /// callback and selection list, and only after that call is the list cleared.
        /// </summary>
        public void removeSelectedProductDatas()
        {
            Debuger.Log("删除产品信息！！！");
            if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct
				&& SelectedCellManager.selected_product_data_list != null)
            {
				int total = SelectedCellManager.selected_product_data_list.Count;
				for(int i = 0 ; i < total; ++ i)
				{
					if(DBManager.instance != null)
					{
						DBManager.instance.DelInfo((SelectedCellManager.selected_product_data_list[i] as ProductData).para);
					}
					_data.Remove(SelectedCellManager.selected_product_data_list[i]);
				}

		        if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture)
				{
					load_data_byproduct = false; 
					display_when_finish_load_data_byproduct = false;
					loading_data_byproduct = false;
		        }
		        // Only this check can pass here, so the picture tab's flags are reset and it
		        // reloads from the database the next time it is shown.
		        if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct)
				{
					load_data_bypicture = false;
					loading_data_bypicture = false;
					display_when_finish_load_data_bypicture = false;
		        }
				
				scroller.refreshActiveCellViewsAfterChangeData(SelectedCellManager.resetSelectedProductDataNumber,SelectedCellManager.selected_product_data_list);
				
				SelectedCellManager.selected_product_data_list.Clear();

            }
            if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture
				&& SelectedCellManager.selected_picture_data_list != null)
            {
				int total = SelectedCellManager.selected_picture_data_list.Count;
				for(int i = 0 ; i < total; ++ i)
				{
					if(DBManager.instance != null)
					{
						DBManager.instance.DelInfo((SelectedCellManager.selected_picture_data_list[i] as PictureData).para);
					}
					_data.Remove(SelectedCellManager.selected_picture_data_list[i]);
				}

		        // Only this check can pass here, so the product tab's flags are reset and it
		        // reloads from the database when next shown.
		        if (currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture)
				{
					load_data_byproduct = false; 
					display_when_finish_load_data_byproduct = false;
					loading_data_byproduct = false;
		        }
		        if (currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct)
				{
					load_data_bypicture = false;
					loading_data_bypicture = false;
					display_when_finish_load_data_bypicture = false;
		        }
				
				scroller.refreshActiveCellViewsAfterChangeData(SelectedCellManager.resetSelectedPictureDataNumber,SelectedCellManager.selected_picture_data_list);
				
				SelectedCellManager.selected_picture_data_list.Clear();

            }

        }
		
		public void onDataAdd(int _index,Data _d)
		{
			// SmallList.Insert takes the item first and the index second; the refresh uses the
			// product selection callback and list.
			_data.Insert(_d,_index);
			scroller.refreshActiveCellViewsAfterChangeData(SelectedCellManager.resetSelectedProductDataNumber, SelectedCellManager.selected_product_data_list);
			
		}
		
		/// <summary>
		/// Same as onDataAdd, but it refreshes with the picture selection callback and list.
		/// </summary>
		public void onDataAddedPic(int _index,Data _d)
		{
			_data.Insert(_d,_index);
			scroller.refreshActiveCellViewsAfterChangeData(SelectedCellManager.resetSelectedPictureDataNumber, SelectedCellManager.selected_picture_data_list);
			
		}


        /// <summary>
        /// If nothing is selected on the current tab, a message coroutine on MainUI runs instead of
        /// the confirmation panel opening. If no tab is current, nothing happens.
        /// </summary>
        private void activeEnsureDeleteInterface()
        {
			if(currentDisplayEnum == FavoriteUIDisplayEnum.ByProduct)
			{
				if(SelectedCellManager.selected_product_data_list == null
					|| SelectedCellManager.selected_product_data_list.Count == 0)
				{
					string msg = "请选择需要删除的商品!";
					StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, msg, 1.0f));
				}
				else
				{
		            if(ensureDeleteUi != null)
		            {
		                ensureDeleteUi.SetActive(true);
		            }
				}
			}
			else if(currentDisplayEnum == FavoriteUIDisplayEnum.ByPicture)
			{
				if(SelectedCellManager.selected_picture_data_list == null
					|| SelectedCellManager.selected_picture_data_list.Count == 0)
				{
					string msg = "请选择需要删除的商品!";
					StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, msg, 1.0f));
				}
				else
				{
		            if(ensureDeleteUi != null)
		            {
		                ensureDeleteUi.SetActive(true);
		            }
				}
			}
            
        }

        private void disActiveEnsureDeleteInterface()
        {

            if (ensureDeleteUi != null)
            {
                ensureDeleteUi.SetActive(false);
            }
        }
        #endregion

	}

}
