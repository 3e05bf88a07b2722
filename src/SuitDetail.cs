using UnityEngine;
using UnityEngine.UI;

public class SuitDetail : MonoBehaviour {
    public Image suitIcon;
    public Text suitBrandname;
    public Text suitAddress;
    public Text suitPhone;
    public Text suitMobile;
    public GameObject Productobj;

	
	// Use this for initialization
	void Start () {

	}

    // Update is called once per frame
    void Update()
    {
		
	}

}
