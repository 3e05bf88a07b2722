/*
 * Exposes one public method that asks Unity to quit the running application.
 */
using UnityEngine;


using UnityEngine.UI;


public class ClickAndQuit : MonoBehaviour
{

	void Start()
	{
				
	}

	public void exitApplication()
	{
		Application.Quit();
	}
}
