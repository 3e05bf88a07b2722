// Stand-in for the Vuforia SDK's tracking: trackable behaviours and their events, data sets read from their XML, the object tracker, state manager and VuforiaBehaviour; the player's `target NAME found|lost` command calls TrackableBehaviour.SetFound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class Trackable
    {
        public Trackable(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class ImageTarget : Trackable
    {
        public ImageTarget(string name) : base(name) { }
        public bool ExtendedTracking { get; private set; }
        public bool StartExtendedTracking() { ExtendedTracking = true; return true; }
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();
        internal Trackable mTrackable;
        internal DataSet mDataSet;

        public Status CurrentStatus { get; private set; }
        public Trackable Trackable { get { return mTrackable; } }
        // A trackable placed in the scene without a data set goes by its object's name.
        public string TrackableName { get { return mTrackable != null ? mTrackable.Name : name; } }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            if (!mHandlers.Contains(handler)) mHandlers.Add(handler);
        }

        // The camera sees (found) or loses the target on this object. A target of a data set is seen
        // only while its data set is active and the object tracker runs.
        public static void SetFound(GameObject target, bool found)
        {
            TrackableBehaviour tb = target == null ? null : target.GetComponent<TrackableBehaviour>();
            if (tb == null) throw new ArgumentException("no trackable on " + (target == null ? "null" : target.name));
            ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            if (found && tb.mDataSet != null && !(tracker.IsActive && tracker.GetActiveDataSets().Contains(tb.mDataSet)))
            {
                UnityEngine.Debug.Log("Vuforia: " + tb.TrackableName + " is not tracked (its data set is not active or the tracker is stopped)");
                return;
            }
            Status previous = tb.CurrentStatus, status = found ? Status.TRACKED : Status.NOT_FOUND;
            if (previous == status) return;
            tb.CurrentStatus = status;
            foreach (ITrackableEventHandler h in tb.mHandlers.ToArray()) h.OnTrackableStateChanged(previous, status);
        }
    }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour
    {
        public ImageTarget ImageTarget { get { return mTrackable as ImageTarget; } }
    }

    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }

    public static class VuforiaUnity
    {
        public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }
    }

    public static class VuforiaRuntimeUtilities
    {
        // The stand-in runs Vuforia on every platform.
        public static bool IsVuforiaEnabled() { return true; }
    }

    public class DataSet
    {
        internal bool mLoaded;

        // A data set by name lies in the app's resources, at StreamingAssets/QCAR/NAME.xml.
        public bool Load(string name) { return Load("QCAR/" + name + ".xml", VuforiaUnity.StorageType.STORAGE_APPRESOURCE); }

        // Reads the ImageTarget names of the data set's XML and creates each target's behaviour on a
        // new object (named "New Game Object", as Vuforia names the objects it creates).
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            string file = storageType == VuforiaUnity.StorageType.STORAGE_ABSOLUTE ? path
                : Path.Combine(storageType == VuforiaUnity.StorageType.STORAGE_APP ? Application.persistentDataPath : Application.streamingAssetsPath, path);
            if (!File.Exists(file)) return false;
            string[] names;
            try
            {
                names = XDocument.Load(file).Descendants().Where(e => e.Name.LocalName == "ImageTarget")
                    .Select(e => (string)e.Attribute("name")).Where(n => !string.IsNullOrEmpty(n)).ToArray();
            }
            catch (XmlException) { return false; }
            foreach (string n in names)
            {
                ImageTargetBehaviour tb = new GameObject().AddComponent<ImageTargetBehaviour>();
                tb.mTrackable = new ImageTarget(n);
                tb.mDataSet = this;
                TrackerManager.Instance.GetStateManager().mBehaviours.Add(tb);
            }
            mLoaded = true;
            return true;
        }
    }

    public class ObjectTracker
    {
        readonly List<DataSet> mActive = new List<DataSet>();

        public bool IsActive { get; private set; }
        public DataSet CreateDataSet() { return new DataSet(); }
        public bool ActivateDataSet(DataSet dataSet)
        {
            if (dataSet == null || !dataSet.mLoaded) return false;
            if (!mActive.Contains(dataSet)) mActive.Add(dataSet);
            return true;
        }
        public bool DeactivateDataSet(DataSet dataSet) { return mActive.Remove(dataSet); }
        public IEnumerable<DataSet> GetActiveDataSets() { return mActive.ToArray(); }
        public bool Start() { IsActive = true; return true; }
        public void Stop() { IsActive = false; }
    }

    public class StateManager
    {
        internal readonly List<TrackableBehaviour> mBehaviours = new List<TrackableBehaviour>();

        // The behaviours created from data sets, then those placed in the scene.
        public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
        {
            mBehaviours.RemoveAll(b => b == null);
            return mBehaviours.Union(UnityEngine.Object.FindObjectsOfType<TrackableBehaviour>()).ToList();
        }

        public void DestroyTrackableBehavioursForTrackable(Trackable trackable, bool destroyGameObject)
        {
            foreach (TrackableBehaviour tb in GetTrackableBehaviours().Where(b => trackable != null && b.Trackable == trackable))
            {
                mBehaviours.Remove(tb);
                if (destroyGameObject) UnityEngine.Object.Destroy(tb.gameObject); else UnityEngine.Object.Destroy(tb);
            }
        }
    }

    public class TrackerManager
    {
        public static TrackerManager Instance { get; } = new TrackerManager();

        readonly ObjectTracker mObjectTracker = new ObjectTracker();
        readonly StateManager mStateManager = new StateManager();

        public T GetTracker<T>() where T : class { return mObjectTracker as T; }
        public StateManager GetStateManager() { return mStateManager; }
    }

    // Starts the camera while enabled; once started, starts the object tracker and calls the
    // started callbacks (a callback registered later is called at once).
    public class VuforiaBehaviour : MonoBehaviour
    {
        readonly List<Action> mStartedCallbacks = new List<Action>();
        bool mStarted;

        public void RegisterVuforiaStartedCallback(Action callback)
        {
            if (mStarted) callback(); else mStartedCallbacks.Add(callback);
        }

        void OnEnable() { CameraDevice.Instance.Init(); CameraDevice.Instance.Start(); }
        void OnDisable() { CameraDevice.Instance.Stop(); }
        void Start()
        {
            TrackerManager.Instance.GetTracker<ObjectTracker>().Start();
            mStarted = true;
            foreach (Action a in mStartedCallbacks.ToArray()) a();
            mStartedCallbacks.Clear();
        }
    }
}
