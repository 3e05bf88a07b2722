/*
 * Flags and animates a delete target while the pointer is over it. Entering sets the shared
 * StaticFunctionList.mTouchState to HoverOnDeleteButton and plays the named DOTween animation
 * forward on each object in objs. Leaving plays the animation backward and resets the state to
 * Null at the end of the frame, so code running later in that frame still sees the hover state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
public class OnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public List<GameObject> objs;
    public string _delete_animation = "deletescale";
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void onHoverFunction()
    {

    }

    public  void OnPointerEnter(PointerEventData eventData)
    {
        StaticFunctionList.mTouchState = StaticFunctionList.TouchState.HoverOnDeleteButton;

        foreach (var obj in objs)
        {
            // Each object in objs needs a DOTweenAnimation component with this id.
            obj.GetComponent<DOTweenAnimation>().DOPlayForward(_delete_animation);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        StartCoroutine("changeTouchStateToNull");

        foreach (var obj in objs)
        {
            obj.GetComponent<DOTweenAnimation>().DOPlayBackwards(_delete_animation);
        }

    }
    IEnumerator  changeTouchStateToNull()
    {
       yield return new WaitForEndOfFrame();
        StaticFunctionList.mTouchState = StaticFunctionList.TouchState.Null;

    }

}
