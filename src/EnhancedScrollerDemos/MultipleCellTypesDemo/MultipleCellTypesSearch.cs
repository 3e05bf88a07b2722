using UnityEngine;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
    /// <summary>
    /// This is the main controller of the demo
    /// </summary>
    public class MultipleCellTypesSearch : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public static MultipleCellTypesDemo Instance;
        // our data for the list
        private SmallList<Data> _data;
        // the EnhancedScroller component
        public EnhancedScroller scroller;

        public EnhancedScrollerCellView brandCellViewPrefab;
        public EnhancedScrollerCellView productCellViewPrefab;


        public Button back_Btn;
        public Button search_Btn;
        public Button store_btn;
        public Button commodity_btn;

        public Text search_keyword;
        private enum Status { product, seller };
        Status currentStatus;

        // start making data when the scene starts
        void Start()
        {
            currentStatus = Status.product;
        }


        // listen all buttons
        void ListenAllButton()
        {
            back_Btn.onClick.AddListener(() => { });
            search_Btn.onClick.AddListener(()=> { });
            store_btn.onClick.AddListener(() => { });
            commodity_btn.onClick.AddListener(() => { });
        }
        #region EnhancedScroller Handlers

        /// <summary>
        /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
        /// </summary>
        /// <param name="scroller">The scroller that is requesting the data size</param>
        /// <returns>The number of cells</returns>
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _data.Count;
        }

        /// <summary>
        /// This tells the scroller the size the cell view should occupy. In a horizontal scroller this is the height of the view.
        /// In a vertical scroller this is the width that the view should occupy
        /// </summary>
        /// <param name="scroller">The scroller requesting the cell size</param>
        /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
        /// <returns>The size of the cell for all views</returns>
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {

            if (_data[dataIndex] is ProductData)
            {
                return 298;
            }

            if (_data[dataIndex] is BrandData)
            {
                return 90;
            }

            return 90;
        }

        /// <summary>
        /// Gets the cell to be displayed. You can have numerous cell types, allowing variety in your list.
        /// Some examples of this would be headers, character bios, maps, info panes, or 2D grids. This
        /// also allows you to set up a cell to be a completely different prefab each time it is called.
        /// </summary>
        /// <param name="scroller">The scroller requesting the cell</param>
        /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
        /// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
        /// <returns>The cell for the scroller to use</returns>
        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {

            CellView cellView;

            if (_data[dataIndex] is BrandData)
            {
                cellView = scroller.GetCellView(brandCellViewPrefab) as CellViewBrand;
                cellView.name = "[Brand] " + (_data[dataIndex] as BrandData).brand_name;
            }
            else
            {
                cellView = scroller.GetCellView(productCellViewPrefab) as CellProduct;
                cellView.name = "[Product] " + (_data[dataIndex] as ProductData).para.product_name;
            }

            cellView.SetData(_data[dataIndex]);
            return cellView;
        }

        #endregion
    }
}
