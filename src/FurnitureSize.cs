/*
 * Shows a furniture footprint as length by width.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 测量信息界面中的家具尺寸显示（单位：毫米）
/// </summary>
public class FurnitureSize : MonoBehaviour
{
    public static FurnitureSize instance;
    public Text size_text;

    void Awake()
    {
        instance = this;
    }

    public void refresh_size(float _length, float _width)
    {
        // Values are printed unconverted: 1200 and 600 show as "长1200×宽600 (mm)".
        size_text.text = "长" + _length + "×宽" + _width + " (mm)";
    }
}
