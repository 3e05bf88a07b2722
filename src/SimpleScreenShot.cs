/*
 * Saves a screenshot when the button is pressed and shows the share UI once ScreenshotManager
 * reports that saving has finished. The handler is registered in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleScreenShot : MonoBehaviour
{
    private bool saved = false;

    public Button screenshotbtn;
    public Canvas removeCanvas;
    public GameObject mShareUI;
    private void Start()
    {
        ScreenshotManager.ScreenshotFinishedSaving += ScreenshotSaved;

        screenshotbtn.onClick.AddListener(takeScreenShot);
    }

    private void OnDestroy()
    {
        // The event is reached through the class name, so it is static. Removing the handler keeps
        // a destroyed object from being called back.
        ScreenshotManager.ScreenshotFinishedSaving -= ScreenshotSaved;
    }

    public void takeScreenShot()
    {
        // Passes two name strings, a flag and removeCanvas to the manager's Save coroutine. That
        // coroutine runs on this component.
        StartCoroutine(ScreenshotManager.Save("Galbevel", "ZalteVio", true, removeCanvas));
    }
    
    private void saveTexture()
    {
        StartCoroutine("SaveAssetImage");
    }

    void ScreenshotSaved()
    {
        Debuger.Log("screenshot finished saving");
        mShareUI.SetActive(true);
        saved = true;
    }
}
