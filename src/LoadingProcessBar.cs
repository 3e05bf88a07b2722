using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingProcessBar : MonoBehaviour {

    /// <summary>
    /// Start () function is only called on Scene is started, Awake() will be called no matter how long the object part in scene.
    /// so we use Awake instead, however, there is a fatal error in awake situation that NullReference Exception, so we use Start instead!
    /// </summary>
    ///

    public Slider progress;

    private bool display_progress_bar;

    public bool disable_after_finish = true;

    public float progress_threshold = 0.99f;

    public float delay_time = 1.0f;

	void Start () {
	
        progress.enabled = false;
        progress.gameObject.SetActive(false);


	}

    public bool startProgressBar(float max_value,bool isdisable = true,float t_threshold = 0.99f)
    {
        Debuger.Log("startProgressBar()");
        progress.enabled = true;
        progress.gameObject.SetActive(true);
        display_progress_bar = true;
        Debuger.Log("delayEnableProgressBar");
        StartCoroutine("delayEnableProgressBar");


        disable_after_finish = isdisable;
        if(max_value <=0)
        {
            return false;
        }
        progress.maxValue = max_value;
        progress_threshold = t_threshold * max_value;
        progress.value = 0;
        return true;
    }

    public void hideProgressBar()
    {
        Debuger.Log("Hide progress Bar!!!");
        display_progress_bar = false;
        progress.enabled = false;
        progress.gameObject.SetActive(false);
        progress.value = 0;
    }

    IEnumerator delayEnableProgressBar()
    {
        yield return new WaitForSeconds(delay_time);
        if (display_progress_bar)
        {
            Debuger.Log("Run inside LoadingProcessBar.delayEnableProgressBar() ");
            progress.enabled = true;
            progress.gameObject.SetActive(true);
        }
    }

    public bool setProgressBarValue(float input_progress_value)
    {
        progress.value = input_progress_value;
        Debuger.Log("progress value is " + progress.value);
        if(progress.value>=progress_threshold)
        {
            if (disable_after_finish)
            {
                progress.enabled = false;
                progress.gameObject.SetActive(false);
            }

            return true;
        }
        return false;
    }
   
}
