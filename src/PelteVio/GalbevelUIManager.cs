/*
 * Caches loaded screens by name in m_dicUI. LoadUI returns a cached instance or instantiates the
 * Resources prefab under a parent. DestoryUI destroys the object and drops its entry. A destroyed
 * object compares equal to null in Unity, so it counts as missing, and LoadUI then loads it again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelteVio
{
    /// <summary>
    /// 负责从Resources动态加载的界面：按名字加载、查找、销毁
    /// </summary>
    public class GalbevelUIManager : DDOLSingleton<GalbevelUIManager>
    {
        private Dictionary<string, GameObject> m_dicUI = new Dictionary<string, GameObject>();

        // 加载界面到_parent下，已经加载过的直接返回
        public GameObject LoadUI(string _name, Transform _parent)
        {
            GameObject ui = FindUIByName(_name);
            if (ui != null)
            {
                return ui;
            }

            GameObject prefab = Resources.Load(_name) as GameObject;
            if (prefab == null)
            {
                Debuger.LogError("LoadUI: can not find prefab " + _name);
                return null;
            }

            ui = Instantiate(prefab);
            // The instance is renamed to its key.
            ui.name = _name;
            // Passing false keeps the prefab's local layout instead of its world position.
            ui.transform.SetParent(_parent, false);
            m_dicUI[_name] = ui;
            return ui;
        }

        public void DestoryUI(string _name)
        {
            GameObject ui = FindUIByName(_name);
            if (ui != null)
            {
                Destroy(ui);
            }
            // The entry is removed even when no live object was found.
            m_dicUI.Remove(_name);
        }

        public GameObject FindUIByName(string _name)
        {
            GameObject ui;
            if (m_dicUI.TryGetValue(_name, out ui) && ui != null)
            {
                return ui;
            }
            return null;
        }
    }
}
