using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exposes hideBar and displayBar as public hooks for UI events.
/// </summary>
public class TestStatusBar : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void hideBar()
    {
    }

    public void displayBar()
    {
    }
}
