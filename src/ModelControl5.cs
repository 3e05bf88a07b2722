/*
 * Handles touch gestures on placed models through EasyTouch events. A single tap selects or clears
 * a tagged object and highlights it, and a one-finger drag slides the object's movable ancestor
 * across a horizontal plane at y = 0. A two-finger horizontal swipe, or holding the left/right
 * buttons, spins that ancestor about Y, and a double tap puts it back at the world origin. The
 * controlOperation field lets only one gesture drive the model at a time: drag and swipe may only
 * start from FreeOperation, and their end handlers return to it. Every handler shares
 * selected_object and selected_object_parent_transform, which tap and drag set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class ModelControl5 : MonoBehaviour
{

    #region 场景模式

    public enum SceneMode
    {
        Single,
        Multiple
    }

    public SceneMode sceneMode = SceneMode.Single;

    #endregion

    #region 交互操作模式

    /// <summary>
    /// FreeOperation is the idle state from which a drag or two-finger swipe may begin; Animation
    /// is entered only through setAnimationState and sends taps to On_SimpleTap_Animation instead
    /// of selection.
    /// </summary>
    public enum Control_Operation
    {
        FreeOperation,
        DragObject,
        TwoFingerSwipe,
        Animation,
        NoOperation //禁止操作状态
    }
    Control_Operation controlOperation = Control_Operation.FreeOperation;
    #endregion


    GameObject selected_object = null;

    /// <summary>
    /// A picked object is selectable only if its tag is in this list. OnEnable runs before Start,
    /// so ar_object_tag can end up listed twice, which does not change the Contains checks.
    /// </summary>
    public List<string> tags = new List<string>();

    #region 拖拽相关变量
    /// <summary>
    /// The transform that drag, rotation and reset actually move: the selected object's parent, or
    /// its grandparent, whichever first carries SubInstanceInfo.
    /// </summary>
    Transform selected_object_parent_transform = null;

    /// <summary>
    /// Offset from the finger's floor hit to the ancestor's position at drag start, so the model
    /// keeps its offset instead of snapping its pivot under the finger. Example: ancestor at
    /// (1,0,2), hit at (1.5,0,1.5) gives (-0.5,0,0.5); a later hit at (3,0,3) places it at
    /// (2.5,0,3.5).
    /// </summary>
    Vector3 shift_pos;
    public GameObject floor;
    public string floor_plane_name;
    Plane floor_plane = new Plane();
    #endregion

    /// <summary>
    /// Set in Awake, so with several instances the last one awakened is the one exposed.
    /// </summary>
    public static ModelControl5 instance;

    #region 模型左右旋转按钮
    /// <summary>
    /// Degrees of Y rotation per screen pixel. On a 1080-pixel-wide screen this is 0.333, so a
    /// full-width swipe turns the model 360 degrees.
    /// </summary>
    float rotate_ratio = 0f;
    public GameObject controlRotateUi;
    public Button leftBtn;
    public Button rightBtn;
    /// <summary>
    /// Read by Update every frame; at most one of them should be true for rotation to happen.
    /// </summary>
    public bool isLeftPressed = false;
    public bool isRightPressed = false;

    public EventTrigger left_Btn_EventTrigger;
    public EventTrigger right_Btn_EventTrigger;
    #endregion

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        tags.Add(StaticFunctionList.ar_object_tag);
        // Horizontal plane through the world origin with an upward normal; drag positions are
        // projected onto it.
        floor_plane.SetNormalAndPosition(new Vector3(0, 1, 0), new Vector3(0f, 0f, 0f));

        // Computed only here, so a later change in screen width does not update it.
        rotate_ratio = 360f / Screen.width;
        //按比例换算屏幕1个像素对应模型的角度

    }

    /// <summary>
    /// Leaving animation forces FreeOperation unconditionally, which also ends any drag or swipe
    /// still in progress.
    /// </summary>
    public void setAnimationState(bool _isAnimation)
    {
        if(_isAnimation)
        {
            controlOperation = Control_Operation.Animation;
        }
        else
        {
            controlOperation = Control_Operation.FreeOperation;
        }
    }
    private void OnEnable()
    {
        if (!tags.Contains(StaticFunctionList.ar_object_tag))
        {
            tags.Add(StaticFunctionList.ar_object_tag);
        }
        // Subscribing again with += adds a second delegate entry, so calling startListenOperation
        // twice without stopListenOperation would make every handler run twice per gesture.
        startListenOperation();
    }

    /// <summary>
    /// 开始监听手势操作
    /// </summary>
    public void startListenOperation()
    {
        Debuger.Log("Start Listen Operation@@@@@@@@@@@@@ !!!!!!!!!!!!!!!!");
        EasyTouch.On_SwipeStart2Fingers += EasyTouch_On_SwipeStart2Fingers;
        EasyTouch.On_Swipe2Fingers += EasyTouch_On_Swipe2Fingers;
        EasyTouch.On_SwipeEnd2Fingers += EasyTouch_On_SwipeEnd2Fingers;

        EasyTouch.On_DoubleTap += EasyTouch_On_DoubleTap;

        EasyTouch.On_DragStart += EasyTouch_On_DragStart;
        EasyTouch.On_Drag += EasyTouch_On_Drag;
        EasyTouch.On_DragEnd += EasyTouch_On_DragEnd;

        EasyTouch.On_SimpleTap += EasyTouch_On_SimpleTap;
    }

    /// <summary>
    /// 关闭监听手势操作
    /// </summary>
    public void stopListenOperation()
    {
        // Removing a handler that is not subscribed is a no-op, so this is harmless when already
        // stopped.
        EasyTouch.On_SwipeStart2Fingers -= EasyTouch_On_SwipeStart2Fingers;
        EasyTouch.On_Swipe2Fingers -= EasyTouch_On_Swipe2Fingers;
        EasyTouch.On_SwipeEnd2Fingers -= EasyTouch_On_SwipeEnd2Fingers;

        EasyTouch.On_DoubleTap -= EasyTouch_On_DoubleTap;

        EasyTouch.On_DragStart -= EasyTouch_On_DragStart;
        EasyTouch.On_Drag -= EasyTouch_On_Drag;
        EasyTouch.On_DragEnd -= EasyTouch_On_DragEnd;

        EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;
    }


    /// <summary>
    /// 双指滑动开始响应
    /// </summary>
    /// <param name="gesture"></param>
    private void EasyTouch_On_SwipeStart2Fingers(Gesture gesture)
    {
        // Swipes are ignored during a drag or animation; only an idle controller can enter the
        // swipe state.
        if (controlOperation != Control_Operation.FreeOperation)
            return;

        controlOperation = Control_Operation.TwoFingerSwipe;

        // A swipe started on a rotate button drops the move and end handlers. They come back when
        // a tap selects an object or a rotate button is released.
        if (gesture.pickedUIElement == leftBtn.gameObject || gesture.pickedUIElement == rightBtn.gameObject)
        {
            //当选中模型后，在屏幕左右按钮上滑动，防止触发整体旋转事件，取消监听整体旋转事件
            EasyTouch.On_Swipe2Fingers -= EasyTouch_On_Swipe2Fingers;
            EasyTouch.On_SwipeEnd2Fingers -= EasyTouch_On_SwipeEnd2Fingers;
        }
        else
        {
            //进入双指滑动状态后，屏蔽按钮操作
            rightBtn.gameObject.SetActive(false);
            leftBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 二指滑动状态响应
    /// </summary>
    /// <param name="gesture"></param>
    private void EasyTouch_On_Swipe2Fingers(Gesture gesture)
    {
        // The ancestor is assumed set whenever selected_object is set.
        if (controlOperation != Control_Operation.TwoFingerSwipe)
            return;

        if (selected_object != null)
        {
            // Rotation is opposite to finger motion: a 30-pixel rightward move on a 1080-pixel
            // screen turns the ancestor by -10 degrees.
            selected_object_parent_transform.Rotate(0f, -gesture.deltaPosition.x * rotate_ratio, 0f);
        }
    }

    /// <summary>
    /// 左右按钮模型旋转
    /// </summary>
    private void Update()
    {
        //模型左右旋转，按居中按钮
        if (isLeftPressed && selected_object != null && isRightPressed == false)
        {
            // Turns at 200 pixels' worth of swipe per second: on a 1080-pixel screen, about 66.7
            // degrees per second. If both flags are set, neither branch runs.
            selected_object_parent_transform.Rotate(0f, 200f * rotate_ratio * Time.deltaTime, 0f);
        }
        if (isRightPressed && selected_object != null && isLeftPressed == false)
        {
            selected_object_parent_transform.Rotate(0f, -200f * rotate_ratio * Time.deltaTime, 0f);
        }
    }

    /// <summary>
    /// 按下左旋转模型按钮
    /// </summary>
    public void LeftPressRotateModel()
    {

        // Disabling the other button and its trigger keeps both rotate flags from being set at
        // once, and swipe handlers are dropped while the button is held.
        right_Btn_EventTrigger.enabled = false;
        rightBtn.enabled = false;
        isLeftPressed = true;//获得模型旋转动作要求

        startListenSwipe(false);
        //左右旋转按钮按下后，取消双指操作，防止手势干扰
    }

    /// <summary>
    /// 抬起左旋转模型按钮
    /// </summary>
    public void LeftUpRotateModel()
    {
        // Undoes LeftPressRotateModel; every press must be paired with this call or the right
        // button and swipe handlers stay off.
        isLeftPressed = false;
        right_Btn_EventTrigger.enabled = true;
        rightBtn.enabled = true;

        startListenSwipe(true);
        //左右旋转按钮抬起后，恢复双指操作
    }

    /// <summary>
    /// 按下右旋转模型按钮
    /// </summary>
    public void RightPressRotateModel()
    {
        left_Btn_EventTrigger.enabled = false;
        leftBtn.enabled = false;
        isRightPressed = true;

        startListenSwipe(false);
        //左右旋转按钮按下后，取消双指操作，防止手势干扰
    }

    /// <summary>
    /// 抬起右旋转模型按钮
    /// </summary>
    public void RightUpRotateModel()
    {
        isRightPressed = false;
        left_Btn_EventTrigger.enabled = true;
        leftBtn.enabled = true;

        startListenSwipe(true);
        //左右旋转按钮抬起后，恢复双指操作
    }

    /// <summary>
    /// True subscribes all three two-finger handlers, false removes them.
    /// </summary>
    void startListenSwipe(bool _is_listen_swipe)
    {
        if (_is_listen_swipe)
        {
            EasyTouch.On_SwipeStart2Fingers += EasyTouch_On_SwipeStart2Fingers;
            EasyTouch.On_Swipe2Fingers += EasyTouch_On_Swipe2Fingers;
            EasyTouch.On_SwipeEnd2Fingers += EasyTouch_On_SwipeEnd2Fingers;
        }
        else
        {
            EasyTouch.On_SwipeStart2Fingers -= EasyTouch_On_SwipeStart2Fingers;
            EasyTouch.On_Swipe2Fingers -= EasyTouch_On_Swipe2Fingers;
            EasyTouch.On_SwipeEnd2Fingers -= EasyTouch_On_SwipeEnd2Fingers;
        }
    }
    /// <summary>
    /// 双指滑动结束状态响应
    /// </summary>
    /// <param name="gesture"></param>
    private void EasyTouch_On_SwipeEnd2Fingers(Gesture gesture)
    {
        // Only a swipe in progress is returned to idle, but button flags and visibility are reset
        // on every swipe end.
        if (controlOperation == Control_Operation.TwoFingerSwipe)
            controlOperation = Control_Operation.FreeOperation;



        isRightPressed = false;
        isLeftPressed = false;

        rightBtn.gameObject.SetActive(true);
        leftBtn.gameObject.SetActive(true);
    }





    /// <summary>    
    /// ///////////////////////////////////////简单点击操作相关////////////////////////////////////////////
    ///  </summary>
    /// <param name="gesture"></param>
    private void EasyTouch_On_SimpleTap(Gesture gesture)
    {
        Debuger.Log("Control Operation is " + controlOperation.ToString());
        Debuger.Log("Simple Tap!!!");
        if (controlOperation == Control_Operation.Animation)
        {
            On_SimpleTap_Animation(gesture);
            return;
        }

        // Any non-animation tap ends whatever drag or swipe state was current.
        controlOperation = Control_Operation.FreeOperation;
        // Taps that land on a UI element leave the selection unchanged.
        if (gesture.pickedUIElement != null)
        {
        }
        else if (gesture.pickedObject != null)
        {
            Debuger.Log("Simple Tap , gesture.pickedObject is: " + gesture.pickedObject.name);
            if (tags.Contains(gesture.pickedObject.tag))
            {
                // The old selection must be unhighlighted before selected_object is replaced,
                // since the highlight helper only acts on the current object.
                if (selected_object != null)
                    setSelectObjectHightlight(false);

                //上一个选中的物体不为空，置为不可选中
                selected_object = gesture.pickedObject;
                //将选中物体置为选定状态
                getSelected_object_parent_transform();
                setSelectObjectHightlight(true);

                // Rotate controls are shown and fully re-enabled, clearing any half-held button
                // state from an earlier selection.
                controlRotateUi.SetActive(true);

                right_Btn_EventTrigger.enabled = true;
                rightBtn.enabled = true;
                left_Btn_EventTrigger.enabled = true;
                leftBtn.enabled = true;
                isRightPressed = false;
                isLeftPressed = false;
                //选中物体后，恢复左右按钮

                startListenSwipe(false);
                // After the removal above, these adds leave exactly one subscription of each
                // handler whenever at most one was present, restoring handlers a button swipe had
                // removed.
                EasyTouch.On_SwipeStart2Fingers += EasyTouch_On_SwipeStart2Fingers;
                EasyTouch.On_Swipe2Fingers += EasyTouch_On_Swipe2Fingers;
                EasyTouch.On_SwipeEnd2Fingers += EasyTouch_On_SwipeEnd2Fingers;
            }
            else
            {
                // Tapping an object whose tag is not selectable clears the selection and hides the
                // rotate controls.
                setSelectObjectHightlight(false);

                controlRotateUi.SetActive(false);
                selected_object = null;
                selected_object_parent_transform = null;

            }

        }
        else
        {
            // Tapping empty space behaves the same as tapping an unselectable object.
            setSelectObjectHightlight(false);

            controlRotateUi.SetActive(false);
            selected_object = null;
            selected_object_parent_transform = null;
        }
    }

    /// <summary>
    /// 仅在控件位动画状态执行选中单个部件，带有动画效果
    /// 需要：动画物体模型外层带有标签 tag==StaticFunctionList.ar_object_tag           带有动画的物体包含 SimpleAction 脚本
    ///       动画物体挂载主体及子物体均具有tag==StaticFunctionList.submodelanimation
    ///       动画物体挂载主体带有   mutipleAction 脚本
    /// 
    /// </summary>
    /// <param name="gesture"></param>
    private void On_SimpleTap_Animation(Gesture gesture)
    {
        // Tapping the selected object plays its SimpleAction. Tapping a part tagged
        // submodelanimation asks the selected object's MutipleAction to run the action named after
        // that part.
        if (gesture.pickedObject == selected_object)
        {
            selected_object.GetComponent<SimpleAction>().action();

        }
        else if (gesture.pickedObject != null && gesture.pickedObject.tag.Equals(StaticFunctionList.submodelanimation))
        {
            selected_object.GetComponent<MutipleAction>().runAction(gesture.pickedObject.name);
        }

    }

    /// <summary>
    /// The highlighter is added on demand when turning on; turning off never adds one. With no
    /// selection nothing happens.
    /// </summary>
    public void setSelectObjectHightlight(bool isHighlight = false)
    {
        if (selected_object != null)
        {
            if (isHighlight)
            {
                HighlightableObject _HighlightableObject = selected_object.GetComponent<HighlightableObject>();
                if (_HighlightableObject == null)
                {
                    selected_object.AddComponent<HighlightableObject>();
                    _HighlightableObject = selected_object.GetComponent<HighlightableObject>();
                }
                _HighlightableObject.ConstantOnImmediate(StaticFunctionList.selected_object_color);
            }
            else
            {
                HighlightableObject _HighlightableObject = selected_object.GetComponent<HighlightableObject>();
                if (_HighlightableObject != null)
                {
                    _HighlightableObject.ConstantOffImmediate();
                }
            }
        }

    }

    /// <summary>
    /// 拖拽操作
    /// </summary>
    /// <param name="gesture"></param>
    public void EasyTouch_On_DragStart(Gesture gesture)
    {
        // A drag starts only from idle and only on a selectable object; dragging also selects it.
        if (controlOperation == Control_Operation.FreeOperation)
        {
            if (gesture.pickedObject != null && tags.Contains(gesture.pickedObject.tag))
            {
                controlOperation = Control_Operation.DragObject;
                if (selected_object != null && selected_object != gesture.pickedObject)
                {
                    setSelectObjectHightlight(false);

                }

                StaticFunctionList.mEasyTouchState = StaticFunctionList.EasyTouchState.Drag;
                selected_object = gesture.pickedObject;

                // Cleared before the lookup so that a failed lookup leaves null rather than the
                // previous model's ancestor.
                selected_object_parent_transform = null;
                getSelected_object_parent_transform();
                setSelectObjectHightlight(true);

                controlRotateUi.SetActive(true);

                Ray _Ray = Camera.main.ScreenPointToRay(gesture.position);
                float distance;
                // If the ray misses the plane, for example when parallel to it, shift_pos keeps
                // its previous value.
                if (floor_plane.Raycast(_Ray, out distance))
                {
                    shift_pos = selected_object_parent_transform.position - _Ray.GetPoint(distance);
                }

                // Slides the recycle button in when not in Measure view; DragEnd plays the same
                // animation backward.
                if (UIManagement.instance != null&&ARInterface.currentViewARorMeasure !=ViewARorMeasureEnum.Measure)
                {
                    Debuger.Log("recycle_btn_ui local move");
                    UIManagement.instance.playForwardByID("recycle_btn_ui", "localmove");
                }
                else
                {
                    Debuger.Log("UIManagement.instance is null!!!!");
                    Debuger.Log("ARInterface.currentViewarormeasure is:" + ARInterface.currentViewARorMeasure);
                }

            }
        }

    }
    public void EasyTouch_On_Drag(Gesture gesture)
    {
        if (controlOperation != Control_Operation.DragObject)
            return;

        Ray _Ray = Camera.main.ScreenPointToRay(gesture.position);
        float distance;
        if (floor_plane.Raycast(_Ray, out distance))
        {
            // The hit point's y is always 0, so the ancestor keeps its starting height: starting
            // at y = 0.2 gives shift_pos.y = 0.2 every frame.
            selected_object_parent_transform.position = _Ray.GetPoint(distance) + shift_pos;
        }

    }
    public void EasyTouch_On_DragEnd(Gesture gesture)
    {
        if (controlOperation == Control_Operation.DragObject)
        {
            right_Btn_EventTrigger.enabled = true;
            rightBtn.enabled = true;
            left_Btn_EventTrigger.enabled = true;
            leftBtn.enabled = true;

            controlOperation = Control_Operation.FreeOperation;
            StaticFunctionList.mEasyTouchState = StaticFunctionList.EasyTouchState.Null;

            // Releasing over the delete button hides the picked object and asks the owning model
            // info to remove the ancestor clone. It then plays this GameObject's AudioSource,
            // which must exist.
            if (StaticFunctionList.mTouchState == StaticFunctionList.TouchState.HoverOnDeleteButton && gesture.pickedObject != null)
            {
                gesture.pickedObject.SetActive(false);

                if (selected_object_parent_transform != null)
                {
                    SubInstanceInfo _SubInstanceInfo = selected_object_parent_transform.gameObject.GetComponent<SubInstanceInfo>();
                    if (_SubInstanceInfo != null)
                    {
                        _SubInstanceInfo.mModelInfo.removeCloneObject(selected_object_parent_transform.gameObject);

                        controlRotateUi.SetActive(false);
                    }
                }

                gameObject.GetComponent<AudioSource>().Play();
            }


            if (UIManagement.instance != null&&ARInterface.currentViewARorMeasure !=ViewARorMeasureEnum.Measure)
            {
                UIManagement.instance.playBackwardByID("recycle_btn_ui", "localmove");
            }


        }
    }


    #region 复位
    /// <summary>
    /// A double tap resets regardless of controlOperation.
    /// </summary>
    private void EasyTouch_On_DoubleTap(Gesture gesture)
    {
        resetObjectPosition();
    }
    public void resetObjectPosition()
    {
        if (selected_object_parent_transform != null)
        {
            // Both values are world-space, so the ancestor moves to the origin with no rotation.
            selected_object_parent_transform.position = new Vector3(0, 0, 0);
            selected_object_parent_transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
    #endregion

    private void OnDisable()
    {
        stopListenOperation();
    }
    /// <summary>
    /// OnDisable has already unsubscribed by this point, so this second removal is a no-op.
    /// </summary>
    private void OnDestroy()
    {
        stopListenOperation();
    }

    /// <summary>
    /// Expects the selected object to have a parent, and a grandparent when the parent lacks
    /// SubInstanceInfo. If neither matches it returns false without changing the field, and callers
    /// ignore the result.
    /// </summary>
    bool getSelected_object_parent_transform()
    {
        if (selected_object == null)
            return false;
        if (selected_object.transform.parent.gameObject.GetComponent<SubInstanceInfo>() != null)
        {
            selected_object_parent_transform = selected_object.transform.parent;
            return true;
        }
        else
        {
            if (selected_object.transform.parent.parent.gameObject.GetComponent<SubInstanceInfo>() != null)
            {
                selected_object_parent_transform = selected_object.transform.parent.parent;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 为自己家具型编辑系统新增的测量显隐控制接口功能
    /// 功能调用需要确保已经放置了某个部件
    /// </summary>
	public void showMeasureResult()
    {
        // Uses the same parent-then-grandparent search as getSelected_object_parent_transform but
        // does not store the result; it only toggles that ancestor's measure display.
        if (selected_object != null)
        {
            SubInstanceInfo _SubInstanceInfo = selected_object.transform.parent.gameObject.GetComponent<SubInstanceInfo>();
            if (_SubInstanceInfo == null)
            {
                _SubInstanceInfo = selected_object.transform.parent.parent.gameObject.GetComponent<SubInstanceInfo>();
            }
            if (_SubInstanceInfo != null)
            {
                _SubInstanceInfo.changeDisplayMeasureOrFurniture();
            }
        }
    }
}
