/*
 * Banner header row in FurnitureSuitController's list. When bound to a ScrHotBannerData whose
 * reload flag is set, it makes the HotBannerViewScrollerControl on the same object refetch. It
 * then clears the flag so that rebinding while scrolling does not refetch again.
 */
using UnityEngine;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using EnhancedUI.EnhancedScroller;

public class ScrHotBannerBg : CellView
{
    public ScrHotBannerData hotdata;
    public HotBannerViewScrollerControl hotBannerViewControl;
    public EnhancedScroller scroller;

    public override void RefreshCellView()
    {
    }

    public override void RefreshAllDataCellView()
    {
        SetData(hotdata);
    }

    public override void SetData(Data _data)
    {
        base.SetData(_data);
        if (_data != null)
        {
            if ((_data as ScrHotBannerData).reload)
            {
                Debuger.Log("load hotbanner !!!!!!!!!!!!");
                GetComponent<HotBannerViewScrollerControl>().reloadData();
                (_data as ScrHotBannerData).reload = false;
            }
        }
    }
}
