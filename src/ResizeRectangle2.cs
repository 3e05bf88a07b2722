using UnityEngine;

/// <summary>
/// 测量框：按家具的宽、长（单位：米）缩放矩形，并放在家具底部中心
/// </summary>
public class ResizeRectangle2 : MonoBehaviour
{
    public float width;     //米
    public float length;    //米
    public GameObject parent_object;

    public void setInitSize(float _width, float _length)
    {
        width = _width;
        length = _length;
        transform.localScale = new Vector3(width, transform.localScale.y, length);
    }

    public void setParentObject(GameObject _parent)
    {
        parent_object = _parent;
        transform.parent = parent_object.transform;
        transform.localPosition = Vector3.zero;
    }
}
