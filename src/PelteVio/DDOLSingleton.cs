/*
 * Gives each subclass T one lazily created component that lives on a shared GameObject named
 * "DDOLGameObject", which survives scene loads. The first read of Instance finds or creates that
 * object, adds a T to it and caches it in _Instance; later reads return the cached component.
 */
using UnityEngine;

namespace PelteVio
{
    /// <summary>
    /// 负责全局DontDestroyOnLoad管理
    /// </summary>
    public abstract class DDOLSingleton<T> : MonoBehaviour where T : DDOLSingleton<T>
    {
        protected static T _Instance = null;

        protected DDOLSingleton() { }

        public static T Instance
        {
            get
               {
                    // Each closed type T has its own static _Instance, so several singleton types
                    // end up as separate components on the same carrier object.
                    if (null == _Instance)

                    {
                        // 动态生成GameObject
                        GameObject mSingleTarget = GameObject.Find("DDOLGameObject");
                        if (null == mSingleTarget)
                        {
                            mSingleTarget = new GameObject("DDOLGameObject");
                            // Only a newly created carrier is marked DontDestroyOnLoad; a carrier
                            // found in the scene keeps the lifetime it already had.
                            DontDestroyOnLoad(mSingleTarget);
                        }

                        _Instance = mSingleTarget.AddComponent<T>();
                    }

                    return _Instance;
                }
        }

        /// <summary>
        /// Clearing the cache on quit means any later Instance read builds a fresh component.
        /// </summary>
        void OnApplicationQuit()
        {
            _Instance = null;
        }

    }

}
