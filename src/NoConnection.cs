using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NoConnection : MonoBehaviour {

    public static event System.Action refresh;

    // Use this for initialization
    void Start () {
 

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void quit()
    {
        Application.Quit();
    }
    
    /// <summary>
    /// Raises refresh for its subscribers; nothing happens when none are attached.
    /// </summary>
    public void confirm()
    {
        if(refresh != null)
        {
            refresh();
        }
    }
}
