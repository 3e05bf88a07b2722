/*
 * Keeps one ModelInfo5 per product id or model name and switches which one is current, hiding the
 * previous one before showing the next. Real products load through startLoadingModelInfo, and
 * other products get virtual content built from virtual_model_object. A separate virtual
 * ModelInfo5 is resized to given dimensions for display. Each selection goes to
 * FurnitureController5 and FurnitureIconList when those singletons exist. Real-view ids are kept
 * in use order so removeModels can destroy the oldest, and staticStartModelInfoLoading lets
 * ModelInfo5 run its download coroutines on this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class ModelManager5 : MonoBehaviour
{	
	public GameObject parent;
	public GameObject son;
	public GameObject measure_plane;
	
	public static ModelManager5 instance;
	public ModelInfo5 currentModelInfo;
	public ModelInfo5 virtualModelInfo5;
	
	public GameObject virtual_grand_parent;
	public GameObject virtual_parent_object;
	public GameObject virtual_size_object;
	public GameObject virtual_model_object;

	/// <summary>
	/// Cache of every created ModelInfo5, keyed by product id, or by model name for
	/// displayGameObjectFromAssetBundle; a hit reuses the entry instead of building new objects.
	/// </summary>
	private Dictionary<string,ModelInfo5> display_modelinfo_dict = new Dictionary<string,ModelInfo5>();
	/// <summary>
	/// Product ids of real-view entries, least recently used first: each use removes the id and
	/// appends it again, so the list holds no duplicates and index 0 is the oldest.
	/// </summary>
	private List<string> real_view_modelinfo_list = new List<string>();
	public Dictionary<string,ModelInfo5> model_name_modelinfo_dict = new Dictionary<string,ModelInfo5>();

	public int max_model_num = 2;

	void Awake()
	{
		instance = this;
	}//end of function Awake()
	
	// Use this for initialization
	void Start () {
		measure_plane.SetActive(false);
		
		virtualModelInfo5 = new ModelInfo5();
		virtualModelInfo5.grand_parent = virtual_grand_parent;
		virtualModelInfo5.parent_object = virtual_parent_object;
		virtualModelInfo5.size_object = virtual_size_object;
		virtualModelInfo5.model_object = virtual_model_object;
		 
		// When the virtual parent carries a SubInstanceInfo, that component gets a reference back
		// to this ModelInfo5.
		SubInstanceInfo sub_instance_info = virtual_parent_object.GetComponent<SubInstanceInfo>();
		if(sub_instance_info != null)
		{
			sub_instance_info.mModelInfo = virtualModelInfo5;
		}
	}//end of function Start()
	
	
	public void removeModels()
	{
		Debuger.Log("##############real view modelinfo list num: "+ real_view_modelinfo_list.Count);
		// Nothing is evicted until five real-view entries exist; from then on the list is cut back
		// to max_model_num. Example: 6 entries with max 2 removes the 4 oldest and keeps the 2
		// most recent.
		if(real_view_modelinfo_list.Count<5)
		{
			return;
		}
		if(real_view_modelinfo_list.Count-max_model_num>0)
		{
			Debuger.Log("start remove Models in ModelManager5!");
			int num_remove = real_view_modelinfo_list.Count-max_model_num;
			for(int i=0;i<num_remove;i++)
			{
				// Index 0 is the least recently used id; each id in the list was added alongside a
				// display_modelinfo_dict entry, so the lookup below finds it.
				string modelname = real_view_modelinfo_list[0];
				real_view_modelinfo_list.Remove(modelname);
			
				ModelInfo5 info = display_modelinfo_dict[modelname];
				if(model_name_modelinfo_dict.ContainsValue(info))
				{
					model_name_modelinfo_dict.Remove(info.para.uniquemodelname);
				}
				display_modelinfo_dict.Remove(modelname);
				// Scene objects are destroyed only after the entry has left both lookups, so later
				// calls cannot reach it.
				info.deleteModelInfo();
				info = null;
				
				Debuger.Log("Remove Furniture: "+ modelname);
			}
			
			Resources.UnloadUnusedAssets();
		}//end if
	}//end of function removeModels()
	/*
	 * for storing furniture in the Dress Room Scene
	 */
	public bool setParentGameObject(GameObject par)
	{			
		parent = par;
		
		if (son != null) {
			son.transform.parent = parent.transform;
		}
		return true;
	}//end of function setParentGameObject()

	public void runAnimation()
	{
		if(currentModelInfo!=null)
		{
			currentModelInfo.runAnimation();
		}
	}//end of fucntion runAnimation()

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
		
		if(currentModelInfo.downloadState == ModelInfo5.DownloadState.Downloading)
		{
			Debuger.Log("showMeasureResult(bool _ismeasure), currentModelInfo is still downloading!!!");
			return;
		}
		
		// Shows either the measure plane or the model, never both; model_object is null until
		// loading finishes, so only the plane is touched then.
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
	
	/// <summary>
	/// width and length do not affect the copy; the plane is duplicated at its own position and
	/// rotation, or null is returned when none is given.
	/// </summary>
	public static GameObject cloneGameObject(float width, float length, GameObject _measure_plane)
	{
		if(_measure_plane != null)
		{
			return Instantiate(_measure_plane,_measure_plane.transform.position,_measure_plane.transform.rotation);
		}
		return null;
	}//end of function cloneGameObject()


	
	public void displayVirtualFurniture(int _width, int _height, int _length)
	{
		if(currentModelInfo!=null)
		{
			currentModelInfo.setActive(false);
		}
		
		currentModelInfo = virtualModelInfo5;
		// Dimensions are stored times ten; the measure plane gets the same values times 0.001,
		// e.g. width 30 gives 300 and then 0.3.
		currentModelInfo.width = _width*10;
		currentModelInfo.length = _length*10;
		
		Debuger.Log("DisplayVirturalFurniture, _length :"+ _length);
		
		currentModelInfo.size_object.GetComponent<ResizeRectangle2>().setInitSize(_width*10*0.001f, _length*10*0.001f);
		
		currentModelInfo.parent_object.transform.position = new Vector3(0,0,0);
		currentModelInfo.parent_object.transform.eulerAngles = new Vector3(0,0,0);
		
		float scale=1f;
		// Ratio of local to world scale on x, which cancels the parents' scaling. Example: local 1
		// and lossy 0.5 give 2, so width 30 becomes local 600 and world 300, i.e. width times ten.
		scale = currentModelInfo.model_object.transform.localScale.x/currentModelInfo.model_object.transform.lossyScale.x;

		currentModelInfo.model_object.transform.localScale = new Vector3(_width*scale*10,_height*scale*10,_length*scale*10);
		// Lifts the model by half its scaled height, so a mesh centred on its pivot stands on the
		// parent's origin.
		currentModelInfo.model_object.transform.localPosition = new Vector3(0,_height*scale*0.5f*10,0);

		currentModelInfo.setActive(true);
		
		if(FurnitureController5.instance !=null)
		{
			FurnitureController5.instance.setModelInfo5(currentModelInfo);
		}
	}//end of function displayVirturalFurniture()
	
	public void displayVirtualFurniture(ProductPara _para)
	{
		displayVirtualFurniture( _para.product_width,  _para.product_height,  _para.product_length);
	}//end of fucntion displayVirtualFurniture
	
	public void createModelInfos(List<ProductPara> _para_list)
	{
		if(_para_list.Count == 0)
		{
			return;
		}
		if(FurnitureIconList.instance !=null)
		{
			// The icon list is cleared first so only the new products appear; createModelInfo adds
			// each one back.
			FurnitureIconList.instance.resetFurnitureIconList();
		}
		StartCoroutine(createModelInfoListFromParaList(_para_list));
	}//end of function createModelInfosInDressingRoom()

	/// <summary>
	/// All entries are created in one frame before the single yield; each createModelInfo makes its
	/// entry current, so the last product in the list ends up current.
	/// </summary>
	private IEnumerator createModelInfoListFromParaList(List<ProductPara> _para_list)
	{
		int length = _para_list.Count;
		for(int i=0;i<length;i++)
		{
			createModelInfo(_para_list[i]);
		}
		yield return new WaitForEndOfFrame();
	}//end of function createModelInfoListFromParaList()
	

	/// <summary>
	/// Makes the product current, reusing the cached entry when its id is known;
	/// _display_when_download decides whether it is shown now or once loaded. Always returns true.
	/// </summary>
	public bool createModelInfo(ProductPara _para, bool _display_when_download = true)
	{	
		Debuger.Log("createModelInfo: "+_para.product_id);
		if(currentModelInfo != null)
		{
			currentModelInfo.setActive(false);
		}
		
		if(display_modelinfo_dict != null)
		{
			if(display_modelinfo_dict.ContainsKey(_para.product_id))
			{
				//load from cache
				currentModelInfo = display_modelinfo_dict[_para.product_id];
				if(currentModelInfo.downloadState == ModelInfo5.DownloadState.DownloadWithError)
				{
					currentModelInfo.startLoadingModelInfo();
				}
																
				currentModelInfo.setActive(_display_when_download);
				if(FurnitureController5.instance !=null)
				{
				   FurnitureController5.instance.setModelInfo5(currentModelInfo);
				}
				
				if(FurnitureIconList.instance != null)
				{
					FurnitureIconList.instance.addModelInfo5IntoFurnitureIconList(currentModelInfo);
				}

				// Moves the id to the end of the use order; products that are not real-view are
				// never listed, so removeModels never evicts them.
				if(_para.isRealViewReady)
				{
					if(real_view_modelinfo_list.Contains(_para.product_id))
					{
						real_view_modelinfo_list.Remove(_para.product_id);
					}
					real_view_modelinfo_list.Add(_para.product_id);
				}

				return true;
			}
		}
		currentModelInfo = new ModelInfo5(_para, parent, _display_when_download, false);
		currentModelInfo.setMeasureObject(measure_plane);
		display_modelinfo_dict.Add(_para.product_id, currentModelInfo);		
		
		if(_para.isRealViewReady)
		{
			currentModelInfo.startLoadingModelInfo();
			if(real_view_modelinfo_list.Contains(_para.product_id))
			{
				real_view_modelinfo_list.Remove(_para.product_id);
			}
			real_view_modelinfo_list.Add(_para.product_id);
			
		}
		else
		{
			currentModelInfo.createVirtualContent(virtual_model_object);
		}
		
		if(FurnitureIconList.instance != null)
		{
			FurnitureIconList.instance.addModelInfo5IntoFurnitureIconList(currentModelInfo);
		}
		
		return true;
	}//end of function createModelInfo()

	/// <summary>
	/// Like createModelInfo, but the entry carries _pos_rot_list for placing several copies. On a
	/// cache hit the entry is not shown here; it is only flagged LoadMultiple with the list, and
	/// only when FurnitureIconList exists.
	/// </summary>
	public bool createModelInfo(ProductPara _para, List<Vector3> _pos_rot_list)
	{	
		Debuger.Log("ModelManager5.createModelInfo(ProductPara _para, List<Vector3> _pos_rot_list)!!!");
		
		if(currentModelInfo != null)
		{
			currentModelInfo.setActive(false);
		}
		
		if(display_modelinfo_dict != null)
		{
			if(display_modelinfo_dict.ContainsKey(_para.product_id))
			{
				//load from cache
				ModelInfo5 tmp_modelInfo5 = display_modelinfo_dict[_para.product_id];
				if(tmp_modelInfo5.downloadState == ModelInfo5.DownloadState.DownloadWithError)
				{
					tmp_modelInfo5.startLoadingModelInfo();
				}
				currentModelInfo = tmp_modelInfo5;
				
				if(FurnitureController5.instance !=null)
				{
					FurnitureController5.instance.setModelInfo5(tmp_modelInfo5);
				}
				
				if(FurnitureIconList.instance != null)
				{
					tmp_modelInfo5.loadingAction = ModelInfo5.LoadingActionEnum.LoadMultiple;
					tmp_modelInfo5.loadingObjList = _pos_rot_list;
					FurnitureIconList.instance.addModelInfo5IntoFurnitureIconList(tmp_modelInfo5);
				}
				
				if(_para.isRealViewReady)
				{
					if(real_view_modelinfo_list.Contains(_para.product_id))
					{
						real_view_modelinfo_list.Remove(_para.product_id);
					}
					real_view_modelinfo_list.Add(_para.product_id);
				}
				return true;
			}
		}
		
		currentModelInfo = new ModelInfo5(_para, parent, _pos_rot_list);
		currentModelInfo.setMeasureObject(measure_plane);
		display_modelinfo_dict.Add(_para.product_id, currentModelInfo);		
		
		if(_para.isRealViewReady)
		{
			currentModelInfo.startLoadingModelInfo();
			if(real_view_modelinfo_list.Contains(_para.product_id))
			{
				real_view_modelinfo_list.Remove(_para.product_id);
			}
			
			real_view_modelinfo_list.Add(_para.product_id);
		}
		else
		{
			currentModelInfo.createVirtualContent(virtual_model_object);
		}
		
		if(FurnitureIconList.instance != null)
		{
			FurnitureIconList.instance.addModelInfo5IntoFurnitureIconList(currentModelInfo);
		}
		
		return true;
	}//end of function createModelInfo()	
	
	/// <summary>
	/// Picks the download coroutine by product type, and other types start nothing; the coroutine
	/// runs on this component.
	/// </summary>
	private void startModelInfoLoading(ModelInfo5 _info)
	{
		if(_info.para.type == ProductPara.ParaType.Furniture)
		{
			StartCoroutine(_info.downloadBundleDirectFromInternet());
		}
		else if(_info.para.type == ProductPara.ParaType.Picture)
		{
			StartCoroutine(_info.downloadPictureDirectFromInternet());
		}
	}
	
	/// <summary>
	/// Lets code without a manager reference start a download; does nothing before Awake has set
	/// instance.
	/// </summary>
	public static void staticStartModelInfoLoading(ModelInfo5 _info)
	{
		if(instance!=null)
			instance.startModelInfoLoading( _info);
	}//end of function staticStartModelInfoLoading()
	
	/// <summary>
	/// Caches by tmodelname and downloads from address with the given version; entries made here
	/// never enter real_view_modelinfo_list.
	/// </summary>
	public bool displayGameObjectFromAssetBundle(string address, string tmodelname, int version, int width, int length,bool isShow = true,bool isremote = true)
	{	
		Debuger.Log("address is "+ address);
		if(display_modelinfo_dict != null)
		{
			if(display_modelinfo_dict.ContainsKey(tmodelname))
			{
				if(currentModelInfo!=null)
				{
					if(string.Equals(currentModelInfo.modelname,tmodelname))
					{
						currentModelInfo.displayWhendownLoaded = true;
						currentModelInfo.setActive(true);
						return true;
					}
					currentModelInfo.setActive(false);
				}
				
				//load from cache
				currentModelInfo = display_modelinfo_dict[tmodelname];
				currentModelInfo.displayWhendownLoaded = true;
				
				currentModelInfo.setActive(true);
				
				if(FurnitureController5.instance !=null)
				{
					FurnitureController5.instance.setModelInfo5(currentModelInfo);
				}
				
				return true;
			}
		}
		
		
		if(currentModelInfo!=null)
		{
			// Clearing the flag keeps the previous entry hidden if its download finishes later.
			currentModelInfo.displayWhendownLoaded = false;
			currentModelInfo.setActive(false);
		}
		currentModelInfo = new ModelInfo5(address, tmodelname, version, width, length, parent,true);
		currentModelInfo.setMeasureObject(width, length, measure_plane);
		display_modelinfo_dict.Add(tmodelname, currentModelInfo);		
		
		currentModelInfo.startLoadingModelInfo();
		return true;
	}//end of function displayGameObjectFromAssetBundle()
	
	
};//end of class ModelManager5
