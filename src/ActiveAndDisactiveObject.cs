/*
 * Shows or hides the single assigned control_object, which must be set before either public method
 * runs.
 */
using UnityEngine;


using UnityEngine.UI;

public class ActiveAndDisactiveObject : MonoBehaviour
{

	public GameObject control_object;

	void Start()
	{
	}

	public void disActiveObject()
	{
		control_object.SetActive (false);
	}

	public void activeObject()
	{
		control_object.SetActive (true);
	}

}
