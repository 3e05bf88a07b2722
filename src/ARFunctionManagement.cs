/*
 * Shows and hides an AR function object and its interface object: activation shows the function
 * object at once and the interface 0.2 seconds later, while hiding takes both down immediately.
 */
using UnityEngine;
using System.Collections;

public class ARFunctionManagement : MonoBehaviour {

    public GameObject arfunction;
    public GameObject arinterface;
    


    public ScreenOrientation mScreenOrientation;

    private bool arfunction_is_active;

	void Start () {

     

        
    }

    public void setActive(bool isactive)
    {
        if (isactive)
        {
            arfunction_is_active = true;
            this.StartCoroutine("setARfunctionActive");
        }
        else
        {
            setDisActive();
        }
    }

    IEnumerator setARfunctionActive()
    {
        arfunction.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        // Rechecked after the delay so that a setActive(false) call made during the wait leaves
        // the interface hidden.
        if (arfunction_is_active)
        {
            arinterface.SetActive(true);
        }
        else
        {
            arinterface.SetActive(false);
        }
        
    }


    void setDisActive()
    {

        arfunction_is_active = false;
        arinterface.SetActive(false);
       

        arfunction.SetActive(false);

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
