using UnityEngine;
using UnityEngine.UI;

public class PointsScroll : MonoBehaviour
{
    public GameObject pointPrefab;
    // Use this for initialization
    void Start()
    {
     

    }

    // Update is called once per frame
    void Update()
    {

    }

}
