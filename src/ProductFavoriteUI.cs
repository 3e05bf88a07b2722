/*
 * Holds the favourites list; DBManager reaches it through the instance set in Awake to force a
 * reload.
 */
using UnityEngine;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

/// <summary>
/// 我的收藏界面
/// </summary>
public class ProductFavoriteUI : MonoBehaviour {

    public static ProductFavoriteUI instance;

    public MultipleCellTypesDemo mScrollerMenu;     //收藏列表

    void Awake()
    {
        instance = this;
    }
}
