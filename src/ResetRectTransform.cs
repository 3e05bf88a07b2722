/*
 * On every enable, an object tagged AreaSearch zeroes its RectTransform's bottom offset and keeps
 * the left one; the other two enum values do nothing.
 */
using UnityEngine;

public class ResetRectTransform : MonoBehaviour {

    public enum UI_NAME
    {
        AreaSearch,
        ProductSearch,
        PictureSearch,
    }

    public UI_NAME uiname;

	// Use this for initialization
	void Start () {
	    	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnEnable()
    {
        if (uiname == UI_NAME.AreaSearch)
        {
            resetForAreaSearch();
        }

    }

    private void resetForAreaSearch()
    {
        Debuger.Log("Reset obj.name is " + gameObject.name);
        RectTransform _rect_tran = GetComponent<RectTransform>();
        if (_rect_tran)
        {
            Debuger.Log("Change rect: gameobject:"+gameObject.name);
            // offsetMin is the lower-left corner relative to the anchors, so y 0 pins the bottom
            // edge to its anchor.
            _rect_tran.offsetMin = new Vector2(_rect_tran.offsetMin.x, 0.0f);
        }
        else
        {
            Debuger.Log("can not change rect , gameobject" + gameObject.name);
        }
    }

}
