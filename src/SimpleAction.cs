/*
 * Each action() call alternates the object's Animation between clips "open" and "close", starting
 * with open; reset() plays "close" only when the last call opened it.
 */
using UnityEngine;

public class SimpleAction : MonoBehaviour {

	private Animation anima;
	private bool isopen ;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void  action ()
	{
		if(anima == null){
			anima = gameObject.GetComponent<Animation>();
		}
		// Without an Animation component the call does nothing and isopen keeps its value.
		if(anima!= null){

			if(!isopen){
				isopen =true;
				actionForward();
			}else{
				isopen = false;
				actionBackward();
			}
		}

	}

	private void actionForward ()
	{
		anima.Play("open");
	}

	private void actionBackward ()
	{
		anima.Play("close");
	}


	public void reset()
	{
		if(isopen){
			actionBackward();
			isopen = false;
		}
	}
}
