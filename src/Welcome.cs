/*
 * Runs a three-page welcome carousel: EasyTouch touches drag a pivot horizontally, and on release
 * it snaps to x = 0, -1078 or -2156 depending on the current page and how far it was dragged. A
 * small indicator dot follows the drag and is set per page, and the enter button swaps this screen
 * for the user guide UI.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PelteVio;

public class Welcome : MonoBehaviour
{

    /* get this count of page*/
    public int page;
    /* this part is about the change of points*/
    public RectTransform point_Move;

    /* this part is about the pivot________________________________*/
    public RectTransform pivot;
    /// <summary>
    /// Page shown, from 0 to 2; changed only when a touch is released.
    /// </summary>
    protected int currentPage;
    protected float current_Offest_X;
    protected float start_Pivot_X;
    protected float moving_Pivot_X;
    protected float end_Pivot_X;
    protected float moveDistance;
    /// <summary>
    /// Drags shorter than this many local units snap back to the current page.
    /// </summary>
    protected int thresholdValue;

    /// <summary>
    /// -1 means no finger is tracked; the first touch over the GUI claims the drag, and later
    /// fingers are ignored until it lifts.
    /// </summary>
    protected int fingerId = -1;


    private AsyncOperation async;

    public Button m_EnterButton;
    void Awake()
    {

        thresholdValue = 200;
    }
    // Use this for initialization
    void Start()
    {
        m_EnterButton.onClick.AddListener(OnClickEnterButton);


    }

    public void OnEnable()
    {
        EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler(On_TouchDown);
        EasyTouch.On_TouchStart += new EasyTouch.TouchStartHandler(On_TouchStart);
        EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler(On_TouchUp);
    }

    public void OnDestroy()
    {
        EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler(On_TouchDown);
        EasyTouch.On_TouchStart -= new EasyTouch.TouchStartHandler(On_TouchStart);
        EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(On_TouchUp);
    }

    //Custum the OPeration of Touch interface
    public void On_TouchStart(Gesture gesture)
    {
        if (gesture.isOverGui && fingerId == -1)
        {
            fingerId = gesture.fingerIndex;
            // The pivot position at touch start is the baseline for measuring the whole drag at
            // release.
            start_Pivot_X = pivot.transform.localPosition.x;
        }
    }
    public void On_TouchDown(Gesture gesture)
    {
        if (gesture.isOverGui && fingerId == gesture.fingerIndex)
        {
            // The frame's finger movement is scaled by 1.5 and the result clamped to the span of
            // the three pages. Example: a 10-pixel move left shifts the pivot by -15.
            current_Offest_X = gesture.deltaPosition.x;
            pivot.transform.localPosition = new Vector2(pivot.transform.localPosition.x + current_Offest_X * 1.5f, 0);

            moving_Pivot_X = pivot.transform.localPosition.x;
            moving_Pivot_X = Mathf.Clamp(moving_Pivot_X, -2156, 0);
            pivot.transform.localPosition = new Vector2(moving_Pivot_X, 0);

            // The dot moves the opposite way at 1/20 of the finger delta, so a 10-pixel move left
            // shifts it right by 0.5; its y stays at -370.
            point_Move.transform.localPosition = new Vector2(point_Move.transform.localPosition.x - current_Offest_X / 20, -370);
        }
    }
    public void On_TouchUp(Gesture gesture)
    {
        if (fingerId == gesture.fingerIndex)
        {
            // Releases the tracked finger; the snap below still runs on every touch-up, tracked or
            // not.
            fingerId = -1;
        }
        end_Pivot_X = pivot.transform.localPosition.x;

        // Negative means a leftward drag toward later pages. Example: start 0, end -300 gives
        // -300, beyond -200, so page 0 snaps to -1078 and becomes page 1.
        moveDistance = end_Pivot_X - start_Pivot_X;


        switch (currentPage)
        {
            case 0:
                if (moveDistance < -thresholdValue)
                {
                    if (currentPage == 0)
                    {
                        pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                        currentPage++;
                    }
                }
                else
                {
                    pivot.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                break;
            case 1:
                // On page 1, a drag of at least 200 left goes to page 2 and one over 200 right
                // goes to page 0; any smaller drag, including exactly 200 right, snaps back to
                // -1078.
                if (moveDistance <= -thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                    currentPage++;
                }
                else if (moveDistance < 0 && moveDistance > -thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                else if (moveDistance > thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                    currentPage--;
                }
                else
                {
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                break;
            case 2:
                // The last page can only go back, and only on a rightward drag over 200.
                if (moveDistance > thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                    currentPage--;
                }
                else
                {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                break;
        }

        // The public page field mirrors currentPage after each release.
        page = currentPage;

        // Pages 0 and 1 put the dot at x = -60 and -20; on the last page the dot's parent row is
        // hidden.
        switch (currentPage)
        {
            case 0:
                point_Move.parent.gameObject.SetActive(true);
                point_Move.transform.localPosition = new Vector2(-60, -370);
                break;
            case 1:
                point_Move.parent.gameObject.SetActive(true);
                point_Move.transform.localPosition = new Vector2(-20, -370);
                break;
            case 2:
                point_Move.parent.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Hides this screen, loads "UserGuideUI" under the vertical canvas, stores the version code
    /// under "ShowWelcomeUIVersion", starts the version load if Loading exists, and then asks the
    /// UI manager to destroy "Welcome_UI".
    /// </summary>
    private void OnClickEnterButton()
    {
        gameObject.SetActive(false);

        GalbevelUIManager.Instance.LoadUI("UserGuideUI", UIManager.Instance.m_pVerticalCanvas.transform);
        PlayerPrefs.SetString("ShowWelcomeUIVersion", StaticFunctionList.VersionCode);

        if (Loading.instance != null)
        {
            Loading.instance.LoadVersion();
        }
        GalbevelUIManager.Instance.DestoryUI("Welcome_UI");
    }
}
