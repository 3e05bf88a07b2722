using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 界面跳转管理：ui_list 记录依次打开的界面，最后一个为当前界面；列表为空时当前界面为主界面
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public GameObject m_pVerticalCanvas;        //竖屏Canvas
    public GameObject m_pHorizontalCanvas;      //横屏Canvas

    public List<GameObject> ui_list = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    public int GetListLenth()
    {
        return ui_list.Count;
    }

    //跳转到_ui并压入列表；_isHidePreUI为true时隐藏上一个界面（列表为空时为主界面）
    public void SetInterfaceForward(GameObject _ui, bool _isHidePreUI = true)
    {
        if (_isHidePreUI)
        {
            if (ui_list.Count == 0)
            {
                if (MainUI.instance != null) MainUI.instance.disableUI();
            }
            else if (ui_list[ui_list.Count - 1] != _ui)
            {
                ui_list[ui_list.Count - 1].SetActive(false);
            }
        }
        ui_list.Remove(_ui);    //同一界面在列表中只保留一次
        ui_list.Add(_ui);
        _ui.SetActive(true);
    }

    //关闭_ui并移出列表，显示上一个界面；列表为空时回到主界面
    public void getInterfaceBack(GameObject _ui)
    {
        _ui.SetActive(false);
        ui_list.Remove(_ui);
        if (ui_list.Count > 0)
        {
            ui_list[ui_list.Count - 1].SetActive(true);
        }
        else if (MainUI.instance != null)
        {
            MainUI.instance.enableUI();
        }
    }
}
