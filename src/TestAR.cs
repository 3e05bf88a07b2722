/*
 * A test component that waits at start until a database singleton and its connection exist, and
 * offers a handler that clears Unity's asset cache before asking a furniture controller to
 * download and display a model for the stored product. A static routine builds a sample product
 * record and, when the database singleton exists, rewrites its identifying fields in a loop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class TestAR : MonoBehaviour
{

    public FurnitureController5 _furnitureController5;
    ProductPara _para;
    public Button testRealARBtn;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(initScroller());
    }

    public void testRealARFunction()
    {
        // Clearing the cache first makes the controller fetch the asset bundle again rather than
        // reuse a cached copy.
        Caching.CleanCache();
        _furnitureController5.downloadAssetBundleAndDisplayModel(_para);
    }
    // Update is called once per frame
    void Update()
    {


    }

    IEnumerator initScroller()
    {
        // The checks poll every 0.2 seconds and must run in this order, because reading db while
        // the instance is still null would throw.
        while (DBManager.instance == null)
        {
            yield return new WaitForSeconds(0.2f);
        }

        while (DBManager.instance.db == null)
        {
            yield return new WaitForSeconds(0.2f);
        }
    }

    public static void testDatabase()
    {
        ProductPara paratest = new ProductPara();
        paratest.product_id = "chairfirm00013";
        paratest.product_width = 900;
        paratest.product_length = 800;
        paratest.product_height = 700;
        paratest.hasRealView = false;
        paratest.brand = "自制";
        paratest.icon_name = "0";
        paratest.seller = "xxx";
        paratest.store_mobile = "13000000000";
        paratest.store_phone = "0210000000";
        paratest.icon_url = "http://cdn.shop.example/icon/chairfirm00013icon.jpg";
        paratest.product_description = "未知";
        paratest.product_type = "自制";
        paratest.product_name = "1";


        if (DBManager.instance !=null)
        {
            for (int i = 0;i<20; i++)
            {
                // Each pass sets all three fields to the same string, i times 1000, for example
                // "3000" when i is 3, so they end as "19000".
                paratest.product_id = (i * 1000).ToString();
                paratest.icon_name = (i * 1000).ToString();
                paratest.product_name = (i * 1000).ToString();
                
            }
        }
        
    }
}
