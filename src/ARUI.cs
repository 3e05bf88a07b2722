/*
 * Switches the app between the portrait browsing canvas and the landscape AR canvas. Each switch
 * shows or hides the status bar, sets the screen orientation and updates
 * EscapeButtonManagement.currentUI. The public entry points set ARInterface.currentViewARorMeasure
 * first, then run a coroutine that spreads the canvas, orientation and camera steps over several
 * frames. The measure path ends by starting image target tracking through a loader that registered
 * itself. The AR view path ends by waiting for ARContent to load the selected products.
 */
using DG.Tweening;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ARUI : MonoBehaviour
{
    public static ARUI instance;

    //Visualization_UI
    public GameObject verticalCanvas;
    public GameObject horizontalCanvas;
    public GameObject ar;

    /// <summary>
    /// Stays null until RegisterDatasetLoader is called; without a loader, the measure transition
    /// skips tracking setup.
    /// </summary>
    private DynamicDataSetLoader datasetLoader;

    // Use this for initialization
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void RegisterDatasetLoader(DynamicDataSetLoader _loader)
    {
        datasetLoader = _loader;
    }

    public void gotoMeasure()
    {
        ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
        ARInterface.currentViewARorMeasure = ViewARorMeasureEnum.Measure;

        StartCoroutine(trans2HorizontalCanvasMeasure());
    }

    /// <summary>
    /// The mode flag is set before the coroutine starts, so ARInterface.OnEnable, which runs when
    /// the horizontal canvas activates, reads the new mode.
    /// </summary>
    public void gotoAR(bool isAR, ProductPara _para = null)
    {
        Debuger.Log("gotoAR");

        if (isAR)
        {
            ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
            ARInterface.currentViewARorMeasure = ViewARorMeasureEnum.ViewAR;

            StartCoroutine(trans2HorizontalCanvas());
        }
        else
        {
            ApplicationChrome.statusBarState = ApplicationChrome.States.Visible;

            StartCoroutine(trans2VerticalCanvas());
        }
    }

    public IEnumerator trans2VerticalCanvas()
    {

        // The size box is hidden before the landscape canvas and the AR object are turned off.
        if (ARInterface.instance != null)
        {
            ARInterface.instance.enableSetSize(false);
        }

        horizontalCanvas.SetActive(false);
        ar.SetActive(false);

        // Each WaitForEndOfFrame moves the next step to a later frame: the canvas is off before
        // the orientation changes, and the portrait canvas is shown only after that.
        yield return new WaitForEndOfFrame();
        Screen.orientation = ScreenOrientation.Portrait;

        yield return new WaitForEndOfFrame();
        ApplicationChrome.statusBarState = ApplicationChrome.States.Visible;
        verticalCanvas.SetActive(true);

        yield return new WaitForEndOfFrame();

        if (FurnitureController5.instance != null && FurnitureController5.instance.mModelInfo5 != null)
        {
            FurnitureController5.instance.mModelInfo5.setActive(false);
        }
        if (EscapeButtonManagement.instance != null)
        {
            // Leaving AR view returns Escape handling to the product list; leaving any other
            // state, such as measuring, returns it to the main UI.
            if(EscapeButtonManagement.currentUI == UIStateEnum.ARUI)
                EscapeButtonManagement.currentUI = UIStateEnum.ProductListUI;                                
            else
                EscapeButtonManagement.currentUI = UIStateEnum.MainUI;                
        }
    }

    public IEnumerator setARactive()
    {
        ar.SetActive(true);
        yield return null;
    }

    public IEnumerator trans2HorizontalCanvasMeasure()
    {
        // Measure mode clears the furniture icon list and its preview models before going
        // landscape.
        EscapeButtonManagement.currentUI = UIStateEnum.MeasureUI;
        verticalCanvas.SetActive(false);

        if (FurnitureIconList.instance != null)
        {
            FurnitureIconList.instance.resetFurnitureIconList();
            FurnitureIconList.instance.clearPreModels();
        }

        yield return new WaitForEndOfFrame();
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        yield return new WaitForEndOfFrame();

        ar.SetActive(true);
        horizontalCanvas.SetActive(true);

        yield return new WaitForEndOfFrame();

        if (ARInterface.instance != null)
        {
            ARInterface.instance.enableSetSize(true);
        }

        // Two extra frames pass before the status bar is hidden and camera focus switches to auto,
        // and tracking starts one frame after that.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
        CameraFocus.changeAutoFocusStateToAuto();

        yield return new WaitForEndOfFrame();

        if (datasetLoader != null)
        {
                datasetLoader.initImageTargetTracking();
        }
    }

    public IEnumerator trans2HorizontalCanvas()
    {
        EscapeButtonManagement.currentUI = UIStateEnum.ARUI;
		
        verticalCanvas.SetActive(false);
		
        yield return new WaitForEndOfFrame();

        // Waits one fixed time step after the end of frame before rotating to landscape.
        yield return new WaitForSeconds(Time.fixedDeltaTime);
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        yield return new WaitForEndOfFrame();
        ar.SetActive(true);
        horizontalCanvas.SetActive(true);
		
        ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
		
        if (ARInterface.instance != null)
        {
            ARInterface.instance.enableSetSize(false);
        }

        // Until image targets have been set up once, the screen is cleared to black and held for
        // 0.1 s.
        if (!ARInterface.init_image_target_already)
        {
            GL.Clear(false, true, Color.black);
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForEndOfFrame();
		
        if (ScanUiManger.instance != null)
        {
            ScanUiManger.instance.image_target.SetActive(true);
        }

        // The AR object and canvas are activated again after the image target is shown.
        ar.SetActive(true);
        horizontalCanvas.SetActive(true);

        yield return new WaitForEndOfFrame();

        if (ARContent.intance != null)
        {
            Debuger.Log("loadARContent : SelectedCellManager.selected_product_data_list.Count: " + SelectedCellManager.selected_product_data_list.Count);
            // Yielding on the nested coroutine makes the status bar and focus steps wait until the
            // selected products finish loading.
            yield return StartCoroutine(ARContent.intance.loadARContent());
        }

        ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
        yield return new WaitForEndOfFrame();
        CameraFocus.changeAutoFocusStateToAuto();
    }

}
