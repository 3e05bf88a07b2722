using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(DOTweenAnimation))]
public class StatePlayTween : MonoBehaviour
{
	
	private DOTweenAnimation mDotTweenAnimation;
	
	// Whether play the animation when this component enable.
	public bool activeOnEnable = true;
	
	// Whether play the animation when this component disable.
	public bool activeOnDisable = true;

	/// The show state to save the former show state
	private bool isvisible;
	
	// Use this for initialization
	void Start ()
	{
		Debuger.Log("start: StatePlayTween");   
		mDotTweenAnimation = gameObject.GetComponent<DOTweenAnimation>();
		mDotTweenAnimation.DOPlayForward();
		isvisible = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable () {
		if (mDotTweenAnimation == null)
		{
			mDotTweenAnimation = gameObject.GetComponent<DOTweenAnimation>();
		}
		if(activeOnEnable)
		{
			if(mDotTweenAnimation != null && !isvisible)
			{
				mDotTweenAnimation.DOPlayForward();
				isvisible = true;
			}
			else if(mDotTweenAnimation != null)
			{
			}
        	
		}
		
		Debuger.Log("Enable!!!StatePlayTween");   
	}
	
	void OnDisable () {
		if (activeOnDisable && mDotTweenAnimation != null)
		{
			mDotTweenAnimation.DOPlayBackwards();
			isvisible = false;
		}
		Debuger.Log("Disable!!!StatePlayTween");   
	}
	
	void OnDestroy () {
	
	}

	public void playAnimation()
	{	
		if (mDotTweenAnimation != null && isvisible)
		{
			isvisible = false;
			mDotTweenAnimation.DOPlayBackwards();
		}
		else if(mDotTweenAnimation != null)
		{
			mDotTweenAnimation.DOPlayForward();
			isvisible = true;
		}
	}
}
