/*
 * Holds one product's display data, either a furniture item or a picture, and includes a test
 * component that builds sample products and fetches one product as JSON. A ProductPara is filled
 * by one of its constructors or, for pictures, by importPictureData. TestCall.createTestData
 * returns a list grouped by brand. TestCall's Start launches a coroutine that requests, parses and
 * logs a product response.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using EnhancedUI.EnhancedScroller;
using DG.Tweening;
using LitJson;
using PelteVio;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
    public class ProductPara  //存储商品信息 与显示模式
    {
        public enum ParaType
        {
            Furniture,
            Picture
        };
        public PicturePara picturePara;   //图片信息
        public string product_id;
        public string product_name;
        
        public ParaType type;
        //图标
        public string icon_url;
        public string productbannerImage;
        public string icon_name;
        public string brand_icon_name;
        public string brand_icon_url;
        public string brand;
        /// <summary>
        /// Starts at DateTime.MinValue, so a product never visited sorts earlier than any real
        /// date.
        /// </summary>
        public DateTime last_visit_time = DateTime.MinValue;   //用以存储上次访问时间 只存储精确到Day
        public DateTime add_favorite_time;
        public DateTime pre_refresh_time = DateTime.MinValue;
        public bool isOutOfStock = false;
        public string status;
        public string product_type = null;
        public string product_material = null;
        public int product_width = 0;
        public int product_length = 0;
        public int product_height = 0;
        public string product_description = null;
        public string store_phone = null;
        public string store_mobile = null;
        public string seller = null;
        public string storeAddress = null;
        public int likeNum;
        public bool hasRealView = false; //是否拥有实景图
        public bool isRealViewReady = false; //实景图片是否已经准备好
        public string uniquemodelname = null;  //唯一的模型名字 useFurnitureID_furnitureID
        public int customer_like;

        public ProductPara()
        {
            product_name = "我的家具";
            type = ParaType.Furniture;
        }

        /// <summary>
        /// Leaves type at its default, Furniture, because that is the enum's first member.
        /// </summary>
        public ProductPara(int test_num)
        {
            product_name = "我的家具" + test_num;
        }

        public ProductPara(string _brand,string _product)
        {
            // Brand 品牌3 with product 产品2 gives 品牌3-产品2. That name is also used as product_id, so
            // ids stay distinct only while brand-product pairs do.
            product_name = _brand + "-" + _product;
            product_id = product_name;
            brand = _brand;
        }

        public void importPictureData(PicturePara _picture)   //Construct
        {
            // Switches the entry to picture mode and marks its real view as ready. The icon uses
            // pictureIcon and falls back to pictureUrl only when pictureIcon is null.
            type = ParaType.Picture;
            product_id = _picture.pictureId;
            isRealViewReady = true;
            picturePara = _picture;
            //是否是预览图标
            if (_picture.pictureIcon!=null)
            {
                icon_url = _picture.pictureIcon;
            }
            else
            {
                icon_url = _picture.pictureUrl;
            }
            Debuger.Log("importPicturePara, icon_url is " + icon_url);   
        }
        
    }
}




public class TestCall : MonoBehaviour {
	// Use this for initialization
	void Start () {
        StartCoroutine(testJson());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    public void call(string s = "tel://10000000000")
    {
        Application.OpenURL(s);
    }



    public static List<ProductPara> createTestData()
    {
        int num_brand = 10;
        int num_perBrand = 5;
        List<ProductPara> l_paraData = new List<ProductPara>();
        // Brand is the outer loop, so the 50 items (10 × 5) come out grouped: 品牌0-产品0 through
        // 品牌0-产品4, then 品牌1, and so on.
        for (int i = 0; i < num_brand;i++)  //brand
        {
            for (int j = 0; j < num_perBrand ; j++)
            {
                l_paraData.Add(new ProductPara("品牌"+i,"产品"+j));
            }
        }
        return l_paraData;
    }

    public void printOutUniqueID()
    {
    }

    IEnumerator testJson()
    {
        string _url = "http://api.example/master/getproduct?pid=139&token=YOUR_API_TOKEN";
        UnityEngine.WWW json = new UnityEngine.WWW(_url);

        // Suspends until the request completes. On an error nothing is parsed, but the request is
        // still disposed below.
        yield return json;
        if (json.error == null)
        {
            
            string str_json = json.text;
            JsonData jd =  JsonMapper.ToObject(str_json);
            Debuger.Log(jd["code"]);
            Debuger.Log(jd["message"]);
            Debuger.Log(jd["data"]);
            // The product image is read from the nested data object, not from the top level of the
            // response.
            JsonData jd2 = jd["data"];
            Debuger.Log(jd2["productImage"]);

        }
        json.Dispose();
        yield return new WaitForEndOfFrame();

    }


}
