/*
 * Slides a transform in from one screen width to its left back to where it was placed, using a
 * DOTween move.
 */
using UnityEngine;
using DG.Tweening;

public class TweenTest : MonoBehaviour {

    public Transform tr;

    Vector3 startPosition;
    Vector3 endPosition;

    // Use this for initialization
    void Start () {
        Debuger.Log(tr.position);
        goForwardFromLeft(1f);    
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void goForwardFromLeft(float t = 2)
    {
        endPosition = tr.position;
        // Example: with tr at x = 500 and Screen.width = 1080, the start is x = -580 and the tween
        // returns it to 500.
        startPosition = endPosition - new Vector3(Screen.width, 0, 0);
        tr.position = startPosition;
        tr.gameObject.SetActive(true);
        tr.DOMove(endPosition, t, false);
    }
    

    /// <summary>
    /// Uses the startPosition and endPosition stored by goForwardFromLeft, so that must have run
    /// first.
    /// </summary>
    public void goBackwardToLeft(float t = 2)
    {
        tr.DOMove(startPosition, t, false);
        tr.gameObject.SetActive(false);
        tr.position = endPosition;
    }

}
