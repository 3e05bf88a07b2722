/*
 * Polls every frame until Vuforia is enabled, then tries to load a dataset from a fixed absolute
 * storage path and activate it on the object tracker.
 */
using UnityEngine;



using UnityEngine.UI;

namespace Vuforia{
	public class ExtendDatasetLoader : MonoBehaviour
	{
		private bool mLoaded;
		private DataSet mDataset;
		
		void Update () {
			if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
			{
				// Load only once
				if (!mLoaded)
				{
					string path1 = "/mnt/sdcard/tarmac.xml";
					// The dataset is created once and reused, so a failed load is retried every
					// frame, logging an error each time.
					if (mDataset == null)
					{
						ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
						mDataset = objectTracker.CreateDataSet();
					}
					if (mDataset.Load(path1, VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
					{
						ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
						// mLoaded ends the polling after a successful load.
						objectTracker.Stop();
						objectTracker.ActivateDataSet(mDataset);
						objectTracker.Start();
						mLoaded = true;
					}else
					{
						global::Debuger.LogError ("Failed to load dataset!");
					}
				}
				
			}
		}
		
	}
}
