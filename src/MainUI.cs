/*
 * Controls the main screen and serves as a shared entry point that other scripts reach through
 * MainUI.instance. Start hides most panels except the main menu, wires the menu buttons, and marks
 * the main UI as current for back-button handling. Most buttons move to a panel through
 * UIManager.SetInterfaceForward. The home button reruns the panel reset and clears UIManager's
 * list. SetObjFalse and setNoteNews drive a shared notice panel.
 */
using UnityEngine; 
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class MainUI : MonoBehaviour {

	/// <summary>
	/// This is set in Awake, which runs before any Start, so other scripts can read it from their
	/// own Start; a second MainUI would replace it.
	/// </summary>
	public static MainUI instance;								//数据中心，全局仅使用实例					
	public Text TitleLable;										//标题标签

	public Button goto_searchUI_btn;                            //跳转搜索ui1按钮								
	public Button goto_feedbackUI_btn;							//跳转反馈ui
	public Button goto_CleanCacheUI_btn;						//跳转清理缓存ui
	public Button goto_AboutUsUI_btn;							//跳转关于我们ui
	public Button goto_scanUI_btn;                              //跳转扫描ui
	public Button goto_measureUI_btn;                           //跳转测量ui
	public Button goto_forderUI_btn;                            //跳转文件夹ui

	public Button goto_mainmenuUI_btn;							//跳回首页cehui

	//the reference of gameobjects
	public GameObject Main_menu_UI;								//主界面ui
	public GameObject Scan_UI;                                 //扫描ui
	public GameObject Search_UI;                               //搜索ui
	public GameObject Feedback_UI;                             //反馈ui
	public GameObject Brand_select_UI;                         //品牌选择ui
	public GameObject Area_classify_UI;
	public GameObject Area_result_ProductUI;
	public GameObject Forder_UI;                               //文件夹ui
	public GameObject Horizontal_Measure_UI;                   //测量ui
	public GameObject Welvora_Detail_UI;
	public GameObject Store_Detail_UI;
	public GameObject AboutUs_UI;
	public GameObject CleanCache_UI;
	public GameObject Product_Detail_UI;                       //物料详情
	public GameObject Picture_Detail_UI;                       //壁画详情
	public GameObject Search_Product_detail_UI;
	public GameObject Search_Picture_detail_UI;
	public GameObject botton_btn_bg;                           //底部button 背景

	public GameObject Wrong_code_news;						   //通用小提示
	public Text Wrong_code_newsText;
	public GameObject wrong_code_image;
	public GameObject MakeSureCallUI;
	public GameObject wallFrame_Go;


	//is Debug
	public bool isDebug;

	void Awake()
	{
		Debuger.EnableLog=isDebug;
		instance=this;   
    }
	
	// Use this for initialization
	void Start () {
		init();     //ui初始化
		BtnListenerManager();

		EscapeButtonManagement.currentUI = UIStateEnum.MainUI;
		if(EscapeButtonManagement.currentUI==UIStateEnum.MainUI)
		{
			 ApplicationChrome.statusBarState = ApplicationChrome.States.Visible;
		}
	}


	void init()
	{

		StartCoroutine(initThread());
		
	}
	/// <summary>
	/// Each panel is checked for null, so unassigned fields are skipped. AboutUs_UI, CleanCache_UI,
	/// the two search detail panels, MakeSureCallUI and wallFrame_Go are left as they are.
	/// </summary>
	IEnumerator  initThread()
	{

		
		if (Main_menu_UI!=null) {
			Main_menu_UI.SetActive (true);
		}     
		
		if (Scan_UI!=null) {
			Scan_UI.SetActive (false);
		}    
		     
		if (Search_UI!=null) {
			Search_UI.SetActive (false);
		}    
		    
		if (Feedback_UI!=null) {
			Feedback_UI.SetActive (false);
		}   
		    
		if (Brand_select_UI!=null) {
			Brand_select_UI.SetActive (false);
		}   
		    
		if (Area_classify_UI!=null) {
			Area_classify_UI.SetActive (false);
		} 
		    
		if (Area_result_ProductUI!=null) {
			Area_result_ProductUI.SetActive (false);
		}
		    
		if (Forder_UI!=null) {
			Forder_UI.SetActive (false);
		}    
		  
		if (Horizontal_Measure_UI!=null) {
			Horizontal_Measure_UI.SetActive (false);
		}
		    
		if (Welvora_Detail_UI!=null) {
			Welvora_Detail_UI.SetActive (false);
		}
         
		if (Store_Detail_UI!=null) {
			Store_Detail_UI.SetActive (false);
		}   
		     
		if (Product_Detail_UI!=null) {
			Product_Detail_UI.SetActive (false);
		}    
		    
		if (Picture_Detail_UI!=null) {
			Picture_Detail_UI.SetActive (false);
		}
		    
		if (Wrong_code_news!=null) {
			Wrong_code_news.SetActive (false);
		}
    
		if (wrong_code_image != null)
			wrong_code_image.SetActive(false);

		//搜索界面不用初始化
		yield return null;
	}

	//UI management
	//激活ui
	public void enableUI()
	{
		// Unlike init, this only shows the main menu and leaves the other panels as they are.
		Main_menu_UI.SetActive(true);


		EscapeButtonManagement.currentUI = UIStateEnum.MainUI;
	}
	//关闭ui
	public void disableUI()
	{
		Main_menu_UI.SetActive(false);
	}

	public void BtnListenerManager()					//各种按钮跳转监听 	
	{
		// StartCoroutine runs initThread up to its yield at once, so the panels are already reset
		// when ui_list is cleared.
		goto_mainmenuUI_btn.onClick.AddListener(()=>{
			init();
			UIManager.Instance.ui_list.Clear();
		});

		goto_searchUI_btn.onClick.AddListener (gotoSearchUI);
		goto_feedbackUI_btn.onClick.AddListener (gotoFeedbackUI);
		goto_AboutUsUI_btn.onClick.AddListener (gotoAboutUsUI);
		goto_CleanCacheUI_btn.onClick.AddListener (gotoCleanCacheUI);
		goto_scanUI_btn.onClick.AddListener (gotoQRScanUI);
		goto_measureUI_btn.onClick.AddListener (gotoMeasureUI);
		goto_forderUI_btn.onClick.AddListener (gotoForderUI);
	}
	//各跳转ui接口
	//跳转搜索ui
	public void gotoSearchUI()
	{
		UIManager.Instance.SetInterfaceForward(instance.Search_UI, false);
	}
	//跳转
	public void gotoFeedbackUI()
	{
		UIManager.Instance.SetInterfaceForward(instance.Feedback_UI, false);
	}
	//跳转
	public void gotoAboutUsUI()
	{
		UIManager.Instance.SetInterfaceForward(instance.AboutUs_UI, false);
	}
	public void gotoCleanCacheUI()
	{
		UIManager.Instance.SetInterfaceForward(instance.CleanCache_UI, false);
	}

	public void gotoQRScanUI()
	{
		// The scan screen hides both the main menu and the bottom button background before
		// switching, unlike the other goto methods.
		disableUI();
		botton_btn_bg.SetActive(false);
		UIManager.Instance.SetInterfaceForward(instance.Scan_UI, false);

	}

	public void gotoForderUI()
	{
		// Unlike the other goto methods, this passes true, and it also disables the scan UI if one
		// exists.
		UIManager.Instance.SetInterfaceForward(Forder_UI, true);

		if (ScanUiManger.instance != null)
			ScanUiManger.instance.disableUI();
	}

	public void gotoMeasureUI()
	{
		if(ARUI.instance!=null)
		ARUI.instance.gotoMeasure();
	}
     

	//MakeSure Addtofavorite
	public void confirmAddToFavorite()
	{
		Debuger.Log("Start coroutine confirm addtofavorite");
		StartCoroutine(SetObjFalse(Wrong_code_news, Wrong_code_newsText, "已收藏成功！"));
	}
	//MakeSure Addtofavorite
	public void confirmAlreadyAddToFavoritePrevious()
	{
		StartCoroutine(SetObjFalse(Wrong_code_news, Wrong_code_newsText, "亲，之前已经收藏过了！"));
	}



	/// <summary>
	/// Shows str on obj for _time seconds, one second by default, and then hides it. Each call
	/// keeps its own timer, so a message shown within _time of an earlier one is hidden when the
	/// earlier timer ends.
	/// </summary>
	public IEnumerator SetObjFalse(GameObject obj,Text text,string str,float _time=1f)
	{
		text.text = str;
		obj.SetActive(true);
		yield return new WaitForSeconds(_time);
		obj.SetActive(false);
	}

	public void setNoteNews(bool _isvisible,string str=null)
	{
		// Sets the text and visibility with no timer, so the panel stays as set. str defaults to
		// null, which clears the text.
		Wrong_code_newsText.text=str;
		Wrong_code_news.SetActive(_isvisible);
	}
}
