/*
 * A cell view whose refresh passes its own emptydata to the base SetData and does nothing more.
 */
using UnityEngine;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class EmptyPrefabBg : CellView{

	public EmptyPrefabData emptydata;

	public override void RefreshAllDataCellView()
	{
		SetData(emptydata);
	}
	
	public override void SetData(EnhancedScrollerDemos.MultipleCellTypesDemo.Data _data)
	{
		base.SetData(_data);
	}
}
