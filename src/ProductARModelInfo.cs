/*
 * Holds one product's scene objects: an empty parent named after the model, the downloaded model
 * under it and an optional copy of a measure plane. A coroutine downloads the asset bundle,
 * instantiates the model and parents it. setActive records the wanted visibility in
 * displayWhendownLoaded, so a download that finishes later applies it. deleteModelInfo destroys
 * all three objects.
 */
using UnityEngine;
using System.Collections;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class ProductARModelInfo {
	/// <summary>
	/// Only Hide and DisplayFurniture are assigned, by setActive.
	/// </summary>
	public DisplayState mDisplayState;

	public enum DisplayState
	{
		Hide,
		DisplayFurniture,
		DisplayMeasurePlane
	};
	
	private string url = "";
	public string modelname;
	private int version;
	public int width;
	public int length;
	private int height;
	private string error_info;
	
	public DownloadState downloadState;
	public bool displayWhendownLoaded;
	public enum DownloadState
	{
		Notstart,
		Downloading,
		Downloaded,
		DownloadWithError
	};
	
	public GameObject grand_parent;
	public GameObject parent_object;
	public GameObject model_object;
	public GameObject size_object;
	
	public WWW www;
	private Vector3 orginal_position;
	private Vector3 orginal_rotation;
	
	private Vector3 current_position;
	private Vector3 current_rotation;

	public ProductARModelInfo(ProductPara _para, GameObject _grand_parent )
	{
		// The URL comes from the product id and version is fixed at 1, so the Unity cache keeps
		// the first download under that pair.
		url = StaticFunctionList.getAbURLForAssetBundle(_para.product_id);
		
		modelname = _para.product_id;
		version = 1;
		
		width = _para.product_width;
		length = _para.product_length;
		
		
		// The parent exists at once, so the measure plane can be attached before any model is
		// loaded.
		parent_object = new GameObject();
		parent_object.name = _para.product_id;		
		displayWhendownLoaded = true;
		grand_parent = _grand_parent;
		if(_grand_parent != null)
		{
			parent_object.transform.parent = _grand_parent.transform;
		}
	}//end of function ModelInfo()

	public ProductARModelInfo(string _url, string _modelname, int _version, int _width,int _length, GameObject _grand_parent, bool _display = true,bool _isAnimation = false)
	{
		url = _url;
		modelname = _modelname;
		version = _version;
		
		width = _width;
		length = _length;
		
		parent_object = new GameObject();
		parent_object.name = _modelname;		
		
		displayWhendownLoaded = _display;
		
		grand_parent = _grand_parent;

		if(_grand_parent != null)
		{
			parent_object.transform.parent = _grand_parent.transform;
		}
	}//end of function ModelInfo()
	
	public void setModelObject(GameObject _obj)
	{
		model_object = _obj;
		model_object.transform.parent = parent_object.transform;
	}//end of function setModelObject()

	/// <summary>
	/// Nothing is attached when no plane is given, leaving size_object null.
	/// </summary>
	public void setMeasureObject(float _width, float _length, GameObject _measure_plane)
	{
		if(_measure_plane != null)
		{
			size_object = ProductARModelManager.cloneGameObject(_width, _length, _measure_plane);
			size_object.transform.parent = parent_object.transform;
		}
	}//end of function setMeasureObject()
	
	/*
	 * This function is used to delete all the object of this instance 
	 */
	public void deleteModelInfo()
	{
		if(size_object != null)
		{
			GameObject.Destroy(size_object);
		}
		
		if(model_object != null)
		{
			GameObject.Destroy(model_object);
		}
		
		if(parent_object != null)
		{
			GameObject.Destroy(parent_object);
		}
	} 
	
	public void stopDownload()
	{
		
	}//end of function stopDownload()
	
	public void hideProgressBar()
	{
		
	}//end of function hideProgressBar()
	
	
	/*
	 * version 2 donwload 
	 */
	public IEnumerator downloadBundleDirectFromInternet() {
		
		Debuger.Log("inside thread downloadBundleDirectFromInternet");

		downloadState = DownloadState.Downloading;
		// The cache lookup is keyed by url and version; a higher version fetches again.
		www = WWW.LoadFromCacheOrDownload(url, version);
		
		Debuger.Log("yield return www");
		yield return www;
		
		Debuger.Log("finsih download bundle with bundle name "+ modelname);
	
		if(!www.isDone){
			Debuger.Log("bundle download not finised in ModelInfo5.downloadBundleDirectFromInternet() !!!");
		}
			
		// On error the state becomes DownloadWithError, which the managers check to retry; the
		// model stays null.
		if (www.error != null) {
			Debuger.Log("DownloadError is "+ www.error);
			error_info = www.error;
			downloadState = DownloadState.DownloadWithError;
		}
		else {
			
			AssetBundle mAssetBundle = www.assetBundle;
			Debuger.Log("load model name : " + modelname );
			model_object = StaticFunctionList.instantiateModel(mAssetBundle, modelname);
			// Turns off a light shipped inside the model, trying both capitalisations.
			Transform light = model_object.transform.FindChild("Directional light");
			if(light != null) 
			{
				light.gameObject.SetActive(false);
			}
			else
			{
				light = model_object.transform.FindChild("Directional Light");
				if(light != null) 
				{
					light.gameObject.SetActive(false);
				}
			}
			
			
			
			model_object.tag = StaticFunctionList.ar_object_tag;
			
			model_object.transform.parent = parent_object.transform;
			
			downloadState = DownloadState.Downloaded;
			error_info = null;
			
			// The model stays hidden after loading and only the parent follows
			// displayWhendownLoaded, so the model appears on a later setActive(true).
			model_object.SetActive(false);
			parent_object.SetActive(displayWhendownLoaded);
			if(grand_parent != null)
			{
				parent_object.transform.parent = grand_parent.transform;
			}
			
			// Unloading with false frees the bundle data but keeps the instantiated model.
			mAssetBundle.Unload(false);
			
			www.Dispose();
		}//end of else 
	}//end of IEnumerator downloadBundleDirectFromInternet()
	



	/*
	 * All relavant model must action in this instance 
	 */
	public void setActive(bool isActive)
	{	
			// Stored first so a download still running shows or hides the parent to match.
			displayWhendownLoaded = isActive;
			if(model_object != null)
			{				
				parent_object.SetActive(isActive);
				model_object.SetActive(isActive);
				// The measure plane is hidden in either case; showing it is left to
				// showMeasureResult.
				size_object.SetActive(false);
			}
			if(!isActive){
				size_object.SetActive(false);
			}
			
			if(isActive)
			{
				mDisplayState = DisplayState.DisplayFurniture;
			}
			else
			{
				mDisplayState = DisplayState.Hide;
			}
	}//end of function setActive()
	
	public void setFurnitureActive(bool isActive)
	{
		if(model_object != null)
		{
			model_object.SetActive(isActive);
			
		}
		else
		{
			// With no model yet, the flag is cleared whatever isActive is, so the parent stays
			// hidden once the download ends.
			displayWhendownLoaded = false;
		}
		size_object.SetActive(false);
	}//end of function set_furniture_Active()

};//end of class modelInfo
