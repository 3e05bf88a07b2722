/*
 * Shows one furniture suit as a scroller cell. SetData fills in the name and description and sets
 * the icon to not started. OnEnable then starts loadProductImage, which polls a WWW download until
 * it finishes or passes StaticFunctionList.overTime. A failed or timed-out load shows the shibai
 * sprite and sets isDownLoadError, which lets the icon button retry. Clicking the cell opens the
 * detail screen with the suit's data.
 */
using UnityEngine; 
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections; 
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System;
 
public class CellFurnitureSuit :CellView, IPointerClickHandler
{

	private FurnitureSuitData furnitureSuitData;
	private DownloadState icon_load_state;
	public Text forniture_suit_name; 
	public Text forniture_suit_describe; 
    public Image forniture_suit_icon;
	public Button forniture_icon_image_Btn;

	bool isDownLoadError=false;//用来判断下载错误
	
	void OnDisable()
	{
		 forniture_icon_image_Btn.onClick.RemoveAllListeners();
	}
 
	void OnEnable()
	{
		Debuger.Log("OnEnable in cell view brand!!");
		if (icon_load_state == DownloadState.NotStart)
		{
			forniture_suit_icon.sprite=null;
			icon_load_state = DownloadState.Downloading;
			StartCoroutine(loadProductImage());
		}
	}

	public override void RefreshAllDataCellView()
	{
		SetData(furnitureSuitData);
	}
	
	public override void SetData(EnhancedScrollerDemos.MultipleCellTypesDemo.Data data)
	{
		base.SetData(data);
		furnitureSuitData = data as FurnitureSuitData;
		forniture_suit_name.text = furnitureSuitData.para.productName;
		forniture_suit_describe.text= furnitureSuitData.para.productDescribe;
		// The listener restarts the load only after a failure. It clears the flag first, so clicks
		// during the retry do nothing. OnDisable removes this listener along with every other
		// listener on the button.
		forniture_icon_image_Btn.onClick.AddListener(()=>{
			if(isDownLoadError==true)
			{
				isDownLoadError=false;
				StartCoroutine(loadProductImage());
			}
					});
		icon_load_state = DownloadState.NotStart;
	
	}

	IEnumerator loadProductImage()
	{
		// OnEnable can start this before SetData has supplied data, so the coroutine waits frame
		// by frame.
		while (furnitureSuitData == null)
		{
			yield return new WaitForEndOfFrame();
			
		}
		float currentTime = 0;
		WWW www = new WWW (furnitureSuitData.para.productIcon_url);
		while (!www.isDone) {
			// currentTime adds spanTime on each pass rather than measuring real time, so the loop
			// gives up on the first check after overTime is exceeded.
			if (currentTime > StaticFunctionList.overTime) {
				www.Dispose ();
				isDownLoadError=true;
				break;
			}
			currentTime += StaticFunctionList.spanTime;
			yield return new WaitForSeconds (StaticFunctionList.spanTime);
			
			
		}
		if (isDownLoadError || www.error != null) {
			www.Dispose ();
			forniture_suit_icon.sprite=Resources.Load<Sprite>("shibai");
			isDownLoadError=true;
			
		}
		
		// After a failure, icon_load_state stays Downloading; only this branch sets Downloaded.
		if (isDownLoadError==false&&www.isDone) {
			Texture2D tex =www.texture;

			forniture_suit_icon.type=Image.Type.Simple;
			// The pivot (0,0) places the sprite's origin at its bottom-left corner.
			forniture_suit_icon.sprite = Sprite.Create(tex,new Rect(0,0,tex.width,tex.height),new Vector2(0,0));
			icon_load_state =DownloadState.Downloaded;

		}

		yield return null;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		UIManager.Instance.SetInterfaceForward (MainUI.instance.Welvora_Detail_UI, false);
		if(WelvoRaDetail.instance!=null)
			WelvoRaDetail.instance.Init(furnitureSuitData.para, forniture_suit_icon);
	}



}
