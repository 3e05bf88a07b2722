/*
 * Links a scene object to a ModelInfo5 and its model and measure plane. addModelInfo builds a copy
 * of the entry's model and plane under a given parent, so one product can appear several times.
 * changeDisplayMeasureOrFurniture and resetDisplayState switch that copy between model and plane
 * and keep the AR measure panel in step.
 */
using UnityEngine;

public class SubInstanceInfo : MonoBehaviour {

	public ModelInfo5 mModelInfo;
	public GameObject parent_obj;
	public GameObject model;
	public GameObject size_obj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void bindWithModelInfo(ModelInfo5 _info)
	{
		// Keeps references to the entry's own objects, so changes here act on the originals.
		mModelInfo = _info;
		parent_obj = _info.parent_object;
		model = _info.model_object;
		size_obj = _info.size_object;
	}

	public void addModelInfo(ModelInfo5 _info, GameObject _parent_obj)
	{
		parent_obj = _parent_obj;
		
		Debuger.Log("SubInstanceInfo.AddModelInfo!!!");
		
		// The new parent sits beside the original parent object and takes its local scale, so the
		// copy matches its size; the entry's model and size object must already exist to be
		// cloned.
		parent_obj.transform.parent = _info.parent_object.transform.parent;
		parent_obj.transform.localScale = _info.parent_object.transform.localScale;
		
		mModelInfo = _info;
		
		model = Instantiate(_info.model_object);
		model.SetActive(true);
		
		size_obj = Instantiate(_info.size_object);
		size_obj.SetActive(false);
		
		model.transform.parent = parent_obj.transform;
		size_obj.transform.parent = parent_obj.transform;
		
		// For the virtual entry, whose dimensions are stored times ten, width 30 becomes 300 and
		// then 0.3, the same value displayVirtualFurniture gives its plane.
		size_obj.GetComponent<ResizeRectangle2>().setInitSize(_info.width* 0.001f,_info.length* 0.001f);
		parent_obj.SetActive(true);
		
		Debuger.Log("create object "+ _info.modelname);
	}//end of function addModelInfo()
	
	public void addModelInfo(ModelInfo5 _info, GameObject _parent_obj, Vector3 _pos, Vector3 _rotation)
	{
		parent_obj = _parent_obj;
		
		Debuger.Log("SubInstanceInfo.AddModelInfo!!! parent_obj.name: "+ parent_obj.name);
		
		parent_obj.transform.parent = _info.parent_object.transform.parent;
		parent_obj.transform.localScale = _info.parent_object.transform.localScale;
		
		mModelInfo = _info;
		
		model = Instantiate(_info.model_object);
		model.SetActive(true);

		size_obj = Instantiate(_info.size_object);
		size_obj.SetActive(false);
		
		model.transform.parent = parent_obj.transform;
		size_obj.transform.parent = parent_obj.transform;
		
		size_obj.GetComponent<ResizeRectangle2>().setInitSize(_info.width* 0.001f,_info.length* 0.001f);
		
		// Set after reparenting, so _pos and _rotation are world values.
		parent_obj.transform.position = _pos;
		parent_obj.transform.eulerAngles = _rotation;
			
		parent_obj.SetActive(true);
		
		Debuger.Log("create object "+ _info.modelname);
	}//end of function addModelInfo()

	/*
	 * Called by FurnitureController5  when click on display is_Selected furniture
	 */
	public void changeDisplayMeasureOrFurniture()
	{
		if(size_obj == null)
		{
			return;
		}
		Debuger.Log("SubInstanceInfo.changeDisplayMeasureOrFurniture!!!!");
		
		model.SetActive(!model.activeSelf);
		// Reads the model's new state, so the plane shows exactly when the model is hidden.
		size_obj.SetActive(!model.activeSelf);
		
		if(ARInterface.instance !=null)
		{
			// The measure panel follows the plane, and sizes go to FurnitureSize as length then
			// width.
			ARInterface.instance.measure_info_interface.SetActive(size_obj.activeSelf);
			
			if(FurnitureSize.instance !=null)
			{
				if(mModelInfo == null)
				{
					Debuger.Log("SubInstanceInfo.mModelInfo5 is null!");
				}
				else
				{
					FurnitureSize.instance.refresh_size(mModelInfo.length,mModelInfo.width);
				}
			}
			else
			{
				Debuger.Log("change Display state, but FurnitureSize.instance is null");
			}
		}
	}//end of function changeDisplayMeasureOrFurniture()

	/*
	 * called by  FurnitureController5 to reset instance display state
	 */
	public void resetDisplayState()
	{
		// Needs model and size_obj, so it works only after addModelInfo, or after
		// bindWithModelInfo with a loaded entry.
		model.SetActive(true);
		size_obj.SetActive(false);
		
		if(ARInterface.instance !=null)
		{
			ARInterface.instance.measure_info_interface.SetActive(false);
		}
	}//end of function resetDisplayState();

}
