/*
 * Base class for screens: showing and hiding toggle the GameObject, going back only hides it
 * unless overridden, and each subclass reports its EnumUIType.
 */
using UnityEngine;
using PelteVio;

/// <summary>
/// 界面基类：显示、隐藏、返回上一个界面（mPreUi）
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
    public EnumUIType mPreUi;

    public virtual void enableUI()
    {
        gameObject.SetActive(true);
    }

    public virtual void disableUI()
    {
        gameObject.SetActive(false);
    }

    public virtual void goBackToPreUI()
    {
        disableUI();
    }

    public abstract EnumUIType GetUIType();
}
