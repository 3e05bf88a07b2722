/*
 * Loads a tracking dataset into the Vuforia object tracker once Vuforia has started, and hooks up
 * every newly created target. initImageTargetTracking registers LoadDataSet as the Vuforia-started
 * callback. LoadDataSet loads the dataset, restarts the tracker with it, then renames each fresh
 * target, adds an event handler, and moves the shared augmentationObject under it. removeDataSet
 * reverses this: it deactivates the dataset and destroys the target behaviours. The dataset_loaded
 * flag keeps loads and removals paired, and changeDataSetName only takes effect on the next load
 * after a removal.
 */
using System.Collections;
using System.Collections.Generic;

using Vuforia;

using UnityEngine;

using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class DynamicDataSetLoader : MonoBehaviour {

	public GameObject augmentationObject;

	public GameObject ar_object_root;

	public string dataSetName = "zaltevio";

	private bool dataset_loaded = false;

	private List<GameObject> image_target_objs;

	private string extend_dir;
	
	/// <summary>
	/// Registration happens only if ARUI.instance already exists when this Awake runs.
	/// </summary>
	void Awake()
	{
		if (ARUI.instance != null)
		{
			ARUI.instance.RegisterDatasetLoader(this);
		}
	}

	private void Start()
	{
	}

	/// <summary>
	/// Repeated calls before loading can register the callback more than once, but the
	/// dataset_loaded guard in LoadDataSet makes the extra calls return early.
	/// </summary>
	public void initImageTargetTracking()
	{
		if (dataset_loaded)
		{
			return;
		}
		StartCoroutine(InitAndLoadDataset());
	}

	private IEnumerator InitAndLoadDataset()
	{
		// initialize QCAR track tracking.
		VuforiaBehaviour qcb = FindObjectOfType<VuforiaBehaviour>();
		if(qcb)
		{
			Debuger.Log("find VuforiaBehaviour");
			// LoadDataSet runs later, when Vuforia reports it has started, not during this
			// coroutine.
			qcb.RegisterVuforiaStartedCallback(LoadDataSet);
		}
		else
		{
			Debuger.Log("Sorry, can not find VuforiaBehaviour!!!");
		}
		yield return null;
	}
	
	/// <summary>
	/// Toggles between the two names; the loaded dataset is unaffected until removeDataSet and a
	/// new LoadDataSet call.
	/// </summary>
	public void changeDataSetName()
	{
		if(dataSetName == "zaltevio")
		{
			dataSetName = "rmb";
		}
		else
		{
			dataSetName = "zaltevio";
		}
	}
	
	public void LoadDataSet()
	{
		if (dataset_loaded)
		{
			return;
		}
		 
		// The flag is set before loading so re-entrant calls return early, and it is reset below
		// if both load attempts fail.
		dataset_loaded = true;
		
		// Get the object track
		ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
		
		// Create the data set:
		DataSet dataset = tracker.CreateDataSet();
		// The first attempt uses the plain name; the fallback uses an absolute path of extend_dir
		// + dataSetName + ".xml".
		if (dataset.Load(dataSetName))
		{
			Debuger.Log("Load dataset: " + dataSetName +" directly!!");
		}
		else if(dataset.Load(extend_dir + dataSetName + ".xml",VuforiaUnity.StorageType.STORAGE_ABSOLUTE ))
		{
			Debuger.Log("Load dataset: " + dataSetName + " From external storage!!!");
		}
		else
		{
			dataset_loaded = false;
		}
		
		if (dataset_loaded)
		{
			// The tracker is stopped before activation and started again afterwards; each step
			// only logs on failure.
			tracker.Stop();
			
			// Activate the data set:
			if(!tracker.ActivateDataSet(dataset))
			{
				Debuger.Log("<color=yellow>Failed to Activate DataSet: " + dataSetName + "</color>");
			}else
			{
				Debuger.Log("Activate Dataset: " + dataSetName);
			}
			if(!tracker.Start())
			{
				Debuger.Log("<color=yellow>Tracker Failed to Start.</color>");
			}
			else
			{
				Debuger.Log("Start Tracker!!!");
			}
			
			
			IEnumerable<TrackableBehaviour> tbs = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();
			
			foreach(TrackableBehaviour tb in tbs)
			{
				Debuger.Log("TrackableBehaviour tb.name = "+ tb.name);
				Debuger.Log("TrackableBehaviour tb gameobject.name :"+tb.gameObject.name);
				// Newly created target behaviours carry the default name "New Game Object";
				// renaming them marks them as handled, so later passes skip them.
				if(tb.name == "New Game Object"){
					tb.gameObject.name = tb.TrackableName;
					
					//Add an event handler who is going to enable and disable our GameObjects according to find or lost the target
					
					DefaultTrackableEventHandler mTrackableEventHandler = tb.gameObject.AddComponent<DefaultTrackableEventHandler>();
					mTrackableEventHandler.modellist = augmentationObject;
					// The cast on the next line throws InvalidCastException if a new behaviour is
					// not an ImageTargetBehaviour.
					tb.gameObject.transform.parent = ar_object_root.transform;
					//Start Extended Tracking
					((ImageTargetBehaviour)tb).ImageTarget.StartExtendedTracking();
					if(augmentationObject != null)
					{
						// There is only one augmentationObject, so with several new targets it
						// ends up parented to the last one processed.
						augmentationObject.transform.parent = tb.gameObject.transform;
						//Wait until detective the dataset target.
						augmentationObject.SetActive(false);
					}
					else
					{
						Debuger.Log ("<color=yellow>Warning: No augmentation object specified for: " + tb.TrackableName + "</color>");
					}
				}
			}
			
		}
		else
		{
			Debuger.LogError("<color=yellow>Failed to load dataset: '" + dataSetName + "'</color>");
		}   
	}
	
	public void removeDataSet()
	{
		if (!dataset_loaded)
		{
			return;
		}
		
		dataset_loaded = false;
		
		ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
		
		// Stop the tracker:
		tracker.Stop();
		
		IEnumerable<DataSet> dsl = tracker.GetActiveDataSets();
		foreach(DataSet ds in dsl)
		{
			tracker.DeactivateDataSet(ds); 
			// Only the first active dataset is deactivated.
			break;
		}    
		
		List<Trackable> trackable_list = new List<Trackable>();
		
		IEnumerable<TrackableBehaviour> tbs = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();
		foreach(TrackableBehaviour tb in tbs)
		{
			Debuger.Log("After Destroy data set: tb.name: " + tb.name);
			trackable_list.Add(tb.Trackable);
		}
		Debuger.Log("Finish Destroy All DataSets!!!!");
		// The augmentationObject is moved back under the root before the behaviours are destroyed
		// with their GameObjects, so it is not destroyed along with its target parent.
		augmentationObject.transform.parent = ar_object_root.transform;
		
		// The loop walks from the end of the list. With 3 trackables, i is 3 and the indexes
		// visited are 2, 1 and 0.
		for(int i = trackable_list.Count,j = 0; j < i; j++)
		{
			Trackable t = trackable_list[i-j-1];
			trackable_list.Remove(t);
			TrackerManager.Instance.GetStateManager().DestroyTrackableBehavioursForTrackable(t, true);
		}
		
	}
}
