/*
 * Tests a favorites endpoint by posting form fields with BestHTTP, parsing the JSON reply with
 * LitJson and showing either the raw reply or the error message in a UI Text. Start runs the
 * picture variant once, and the post button, wired in Awake, runs it again on each click. A
 * separate string test extracts a product id from a sample URL and builds a product info URL from
 * it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

using UnityEngine.UI;
using System;
using BestHTTP;
using LitJson;
using lanravan;
using System.Security.Cryptography;

public class TestFunction : MonoBehaviour
{
     public Button post;
  
    public Text postresult;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(testAPIPictureFavorite());
    }
    void Awake()
    {
        // Awake runs before Start, so the click listener is in place by the time the first
        // automatic request goes out.
        post.onClick.AddListener(delegate { test(); });
    }
   
    void Update()
    {





    }

    public void testString()
    {
        string test1 = " http://www.shop.example?pid=21-14444878093";
        string test2 = ProductInfoParse.getProductIdfromUrl(test1);
        string test3 = ProductInfoParse.getProductInfoFromid(test2, "deviceidtest");
        Debuger.Log("pid: " + test2);
        Debuger.Log("product_info_url : " + test3);
        HTTPRequest request = new HTTPRequest(new Uri("http://www.sohu.com"), HTTPMethods.Post);
    }


    public void test()
    {
        StartCoroutine(testAPIPictureFavorite());
    }

    public IEnumerator testAPIFavorite()
    {
        Debuger.Log("start test API Favorite");
        HTTPRequest request = new HTTPRequest(new Uri("http://api.shop.example/master/get_collect"), HTTPMethods.Post);
        request.AddField("A1F4CCD319", "0");
        request.AddField("743311312A", "0");
        request.AddField("DFEEE64EE6", "0");
        request.AddField("DFEEE64EE6", "0");
        request.Send();
        // Send queues the request, and yielding on it as a coroutine suspends until BestHTTP has
        // finished, so Response is read only after completion.
        yield return StartCoroutine(request);
        // A failure while reading or parsing, such as a null Response after a network error or
        // JSON that does not fit the struct, lands in the catch, which shows its message instead.
        try
        {
            string result = request.Response.DataAsText;
            postresult.text = result;
            ProductListStruct productlist = JsonMapper.ToObject<ProductListStruct>(result);
          
            int productlen = productlist.data.Count;
            for (int i = 0; i < productlen; i++)
            {
                productlist.data[i].print();
            }
            
           
            Debuger.Log(result);
        }
        catch (Exception e)
        {
            postresult.text = e.Message.ToString();
        }
        yield return null;
    }



    public IEnumerator testAPIPictureFavorite()
    {
        Debuger.Log("start test API Favorite");
        HTTPRequest request = new HTTPRequest(new Uri("http://api.shop.example/master/get_collect"), HTTPMethods.Post);
        // This variant sends five fields, all set to "1", where the product variant sends its
        // fields as "0".
        request.AddField("A1F4CCD319", "1");
        request.AddField("743311312A", "1");
        request.AddField("DFEEE64EE6", "1");
        request.AddField("8062DA3403", "1");
        request.AddField("4192688360", "1");
        request.Send();
        yield return StartCoroutine(request);
        try
        {
            string result = request.Response.DataAsText;
            postresult.text = result;
            // The same reply text is mapped onto the picture list type, and each entry prints
            // itself in turn.
            PictureListStruct picturelist = JsonMapper.ToObject<PictureListStruct>(result);

            int productlen = picturelist.data.Count;
            for (int i = 0; i < productlen; i++)
            {
                picturelist.data[i].print();
            }


            Debuger.Log(result);
        }
        catch (Exception e)
        {
            postresult.text = e.Message.ToString();
        }
        yield return null;
    }
}
