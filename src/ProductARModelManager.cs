/*
 * Keeps one ProductARModelInfo per product id and switches which one is current, hiding the
 * previous one. An unknown product gets a new entry with a measure plane and a bundle download run
 * as a coroutine on this component. A known product is reused, and its download is restarted if it
 * failed. showMeasureResult swaps the current model and its plane.
 */
using UnityEngine;
using System.Collections.Generic;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class ProductARModelManager : MonoBehaviour
{	
	public GameObject parent;
	public GameObject son;
	public GameObject measure_plane;
	
	/// <summary>
	/// Set in Awake; the last instance to wake replaces earlier ones.
	/// </summary>
	public static ProductARModelManager instance;
	public string current_son_object;
	public ProductARModelInfo currentModelInfo = null;
	
	public List<string> ar_model_id_list;
	private Dictionary<string,ProductARModelInfo> display_modelinfo_dict = new Dictionary<string,ProductARModelInfo>();
	public int max_model_num = 5;

	void Awake()
	{
		instance = this;
	}//end of function Awake()
	
	// Use this for initialization
	void Start () {
		measure_plane.SetActive(false);
	}//end of function Start()
	
	
	// Update is called once per frame
	void Update () {
	}//end of function Update()
	
	public void removeModels()
	{
		// Drops at most one entry per call, the id at the front of ar_model_id_list, and only from
		// the dictionary and the list; its scene objects are left as they are.
		if(ar_model_id_list.Count>max_model_num)
		{

			display_modelinfo_dict.Remove(ar_model_id_list[0]);
			ar_model_id_list.RemoveAt(0);
		}
	}
	
	
	/*
	 * for storing furniture in the Dress Room Scene
	 */
	public bool setParentGameObject(GameObject par)
	{			
		parent = par;
		if(son != null) 
			son.transform.parent = parent.transform;

		return true;
	}//end of function setParentGameObject()
	
	public void disableCurrentSonObject()
	{
		if(currentModelInfo != null)
		{	
			currentModelInfo.setActive(false);
		}
	}//end of function disableCurrentSonObject()
	
	public void showMeasureResult(bool _ismeasure)
	{
		if(currentModelInfo == null)
			return;
		
		// Ignored while downloading; otherwise exactly one of plane and model is shown, the model
		// only once it exists.
		if(currentModelInfo.downloadState == ProductARModelInfo.DownloadState.Downloading)
		{
			Debuger.Log("showMeasureResult(bool _ismeasure), currentModelInfo is still downloading!!!");
			return;
		}
		
		if(_ismeasure)
		{
			currentModelInfo.size_object.SetActive(true);
			if(currentModelInfo.model_object != null)
				currentModelInfo.model_object.SetActive(false);
		}
		else
		{
			currentModelInfo.size_object.SetActive(false);
			if(currentModelInfo.model_object != null)
				currentModelInfo.model_object.SetActive(true);
		}
		
	}//end of function showMeasureResult()
	
	public static GameObject cloneGameObject(float width, float length, GameObject _measure_plane)
	{
		if(_measure_plane != null)
		{
			return Instantiate(_measure_plane,_measure_plane.transform.position,_measure_plane.transform.rotation);
		}
		return null;
	}//end of function cloneGameObject()
	
	public bool displayGameObjectFromAssetBundle(ProductPara _para)
	{
		Debuger.Log("address is "+ StaticFunctionList.getAbURLForAssetBundle(_para.product_id ));
	
		if(display_modelinfo_dict != null)
		{
			if(display_modelinfo_dict.ContainsKey(_para.product_id))
			{
				// A failed download is restarted before the entry is used again.
				if(display_modelinfo_dict[_para.product_id].downloadState == ProductARModelInfo.DownloadState.DownloadWithError)
				{
					StartCoroutine(display_modelinfo_dict[_para.product_id].downloadBundleDirectFromInternet());
				}
				// Asking for the current product again only flags it for display; setActive is not
				// called.
				if(currentModelInfo!=null && string.Equals(currentModelInfo.modelname,_para.product_id))
				{
					currentModelInfo.displayWhendownLoaded = true;
					return true;
				}
				
				//load from cache
				if(currentModelInfo!=null)
				{
					currentModelInfo.setActive(false);
				}
				currentModelInfo = display_modelinfo_dict[_para.product_id];
				currentModelInfo.setActive(true);
				return true;
			}
		}

		if(currentModelInfo!=null)
		{
			// Cleared so the old entry stays hidden if its download finishes later.
			currentModelInfo.displayWhendownLoaded = false;
			currentModelInfo.setActive(false);
		}
		currentModelInfo = new ProductARModelInfo(_para,parent);
		// The plane is cloned from measure_plane; the width and length passed do not change the
		// copy.
		currentModelInfo.setMeasureObject(_para.product_width, _para.product_length, measure_plane);
		display_modelinfo_dict.Add(_para.product_id, currentModelInfo);		
		
		StartCoroutine(currentModelInfo.downloadBundleDirectFromInternet());
		return true;
	}//end of function displayGameObjectFromAssetBundle()
	
};//end of class ProductARModelManager
