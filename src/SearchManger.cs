/*
 * Runs the search screen's two tabs, store and product. The tab buttons switch which result panel
 * is active, recolour the tab labels, and clear the previous results and input. The search button
 * starts the matching panel's LoadData for results 1 to 10. Start records the singleton, wires the
 * buttons and opens on the product tab, and the back button resets both panels and the input
 * before returning to the previous interface.
 */
using System;

using UnityEngine;



using EnhancedScrollerDemos.MultipleCellTypesDemo;
using PelteVio;

using EnhancedUI.EnhancedScroller;

using UnityEngine.UI;


using UnityEngine.Networking;

using Object = UnityEngine.Object;
using System.Web;

public class SearchManger : MonoBehaviour {

	public enum status{store,product}
	/// <summary>
	/// Decides which panel ClickSearchFuc loads; set by Init and the two tab buttons.
	/// </summary>
	public status currentStatus;
	public static SearchManger instance;
	public Button back_Btn;
	public Button search_Btn;
	public Text key_word;
	public InputField input_Field;

	public Button storeBtn;
	public Button productBtn;
	public Text storeBtn_text;
	public Text productBtn_text;



	public StoreSearchControl storeSearchUi;
	public ProductSearchControl productSearchUi;

	private string current_store_keyword;
	private string current_product_keyword;


	void Start ()
	{
		instance = this;
		ListenAllButton();
		Init();
	}

	public void Init()
	{
		currentStatus = status.product;
		DisplayStatus ("product");
		storeSearchUi.gameObject.SetActive (false);
		productSearchUi.gameObject.SetActive (true);
	}


	void ListenAllButton()
	{
		// Restores the product tab and empties both result lists so the screen opens fresh next
		// time; the null checks let it run even if the other singletons are not set.
		back_Btn.onClick.AddListener (() => {

			Init();
            if(SelectedCellManager.instance!=null)
            {
                SelectedCellManager.instance.HideComboBox();
            }
			if(ProductSearchControl.instance!=null){ProductSearchControl.instance.Reset ();}
			if(StoreSearchControl.instance!=null){StoreSearchControl.instance.Reset ();}
			if(MainUI.instance!=null)
		{
			MainUI.instance.Wrong_code_news.SetActive(false);
		}
			input_Field.text=String.Empty;
            UIManager.Instance.getInterfaceBack(MainUI.instance.Search_UI);
		});


		search_Btn.onClick.AddListener (ClickSearchFuc);

		// Switching tabs empties the other list and clears the input, so the previous tab's
		// results and keyword do not carry over.
		storeBtn.onClick.AddListener (()=>
			{
			currentStatus=status.store;
			DisplayStatus("store");
			ProductSearchControl.instance.Reset();
			if(MainUI.instance.wrong_code_image.activeSelf){MainUI.instance.wrong_code_image.SetActive(false);}
			input_Field.text=String.Empty;
			productSearchUi.gameObject.SetActive (false);
			storeSearchUi.gameObject.SetActive (true);
			}
		);

		productBtn.onClick.AddListener (()=>
			{
			currentStatus=status.product;
			DisplayStatus("product");
			if(StoreSearchControl.instance!=null){StoreSearchControl.instance.Reset();}
			if(MainUI.instance.wrong_code_image.activeSelf){MainUI.instance.wrong_code_image.SetActive(false);}
			input_Field.text=String.Empty;
			storeSearchUi.gameObject.SetActive (false);
			productSearchUi.gameObject.SetActive (true);
}
		);
	}

	public void ClickSearchFuc()
	{
		//动态加载
		MainUI.instance.wrong_code_image.SetActive(false);
		// The keyword is read from key_word, a Text, not from input_Field. A blank keyword empties
		// the current list, shows a prompt and forgets both stored keywords.
		if(key_word.text.Trim().Equals(string.Empty))
		{
			if(currentStatus==status.product)
			{
				productSearchUi.Reset();
			}
			else
			{
				storeSearchUi.Reset();
			}
			string info="请输入搜索关键词！";
			StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,MainUI.instance.Wrong_code_newsText,info,1.0f));
			current_store_keyword=null;
			current_product_keyword=null;
			Debuger.Log("no search");
		}else{
			// A search starts only when the current tab's panel is active in the hierarchy; the
			// coroutine runs on this object, not on the panel.
			if(currentStatus==status.product && productSearchUi.gameObject.activeInHierarchy)
			{
                StartCoroutine(productSearchUi.LoadData ("product", key_word.text.Trim(), 1, 10));
				current_product_keyword=key_word.text.Trim();
			}
			if(currentStatus==status.store && storeSearchUi.gameObject.activeInHierarchy)
			{
                StartCoroutine(storeSearchUi.LoadData ("seller", key_word.text.Trim(), 1, 10));
				current_store_keyword=key_word.text.Trim();
			}
		}
	}

	public void DisplayStatus(string str)
	{
		// The selected tab's label gets the colour (100,147,184)/255 and the other a grey of 0.4;
		// any other string leaves both colours unchanged.
		if (str.Equals ("product")) {
			storeBtn_text.color = new Color (0.4f, 0.4f, 0.4f);
			productBtn_text.color = new Color (100.0f/255, 147.0f/255, 184.0f/255);		 
		}
		else if(str.Equals("store")){
			storeBtn_text.color = new Color (100.0f/255, 147.0f/255, 184.0f/255);
			productBtn_text.color = new Color (0.4f, 0.4f, 0.4f);		
		}

	}

}
