/*
 * Loads AR content according to a mode held in a static field. loadARContent switches on that mode
 * and calls one loader. The measure loader turns on size setting; the others push the selected
 * products (or, for the multiple view with no products, the selected pictures) through
 * FurnitureController5.displayFurniture and count a click for each through ProductInfoParse, then
 * call clearPreModels and removeModels. setARContentEnum must run before loadARContent, or the
 * default branch only logs. A separate coroutine downloads an image with a polling timeout and
 * puts it on a GameObject's MeshRenderer material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography.X509Certificates;
using DG.Tweening;

public class ARContent : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake; if several instances exist, the last one to wake
    /// wins.
    /// </summary>
    public static ARContent intance;



    void Awake()
    {
        intance = this;
    }
    /// <summary>
    /// Static, so the mode is shared by every instance; it starts at Null, which makes
    /// loadARContent fall through to its default branch until a mode is set.
    /// </summary>
    public static ARContentEnum currentARContentEnum = ARContentEnum.Null;

    public void setARContentEnum(ARContentEnum _enum)
    {
        currentARContentEnum = _enum;
    }
   
    
    /// <summary>
    /// All work happens synchronously in the first step: the loader finishes before the single
    /// yield, so a caller that yields on this coroutine resumes one frame later with the models
    /// already requested.
    /// </summary>
    public IEnumerator loadARContent()
    {

        Debuger.Log("loadARContent : SelectedCellManager.selected_product_data_list.Count: " + EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list.Count);

        Debuger.Log("99999999, loadARContent");
        

        switch (currentARContentEnum)
        {
            case ARContentEnum.Measure:

                measureContentLoader();
                break;
            case ARContentEnum.MultipleRealView:
              

                multipleRealViewLoader();
                break;
            case ARContentEnum.RealView:

                realViewLoader();
                break;
            case ARContentEnum.SingleRealView:

                singleRealViewLoader();
                break;
            default:
                Debuger.Log("AR content type is not set!");
                break;
        }

        yield return null;
    }

    private void singleRealViewLoader()
    {
        // Clears only the color buffer to black, since the first argument leaves depth untouched,
        // while the image target has not been initialized.
        if (!ARInterface.init_image_target_already)
        {
            GL.Clear(false, true, Color.black);
        }
        // When either singleton is missing nothing happens at all, including the cleanup calls at
        // the end.
        if (FurnitureController5.instance != null && FurnitureIconList.instance != null)
        {
            FurnitureIconList.instance.resetFurnitureIconList();
            Debuger.Log("singleRealViewLoader!!!!");

            // A null single-view parameter skips display and click counting but still runs the
            // cleanup below.
            if (EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.singleViewPara != null)
            {
                FurnitureController5.instance.displayFurniture(EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.singleViewPara);

                if (ProductInfoParse.instance != null)
                {
                    ProductInfoParse.instance.addClickNum(EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.singleViewPara);
                }
                
            }

            FurnitureIconList.instance.clearPreModels();

            ModelManager5.instance.removeModels();
        }
    }

    

    private void realViewLoader()
    {
        if (!ARInterface.init_image_target_already)
        {
            GL.Clear(false, true, Color.black);
        }
        if (FurnitureController5.instance != null&&FurnitureIconList.instance!=null)
        {
            Debuger.Log("realViewLoader!");
            FurnitureIconList.instance.resetFurnitureIconList();

            // The count is read once into i before looping. Every element must be a ProductData:
            // the as cast gives null for any other type, and reading para then throws.
            for (int i = EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list.Count, j = 0; j < i; j++)
            {
                FurnitureController5.instance.displayFurniture((EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list[j] as EnhancedScrollerDemos.MultipleCellTypesDemo.ProductData).para);
                if (ProductInfoParse.instance != null)
                {
                    ProductInfoParse.instance.addClickNum((EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list[j] as EnhancedScrollerDemos.MultipleCellTypesDemo.ProductData).para);
                }
            }

            FurnitureIconList.instance.clearPreModels();

            ModelManager5.instance.removeModels();
        }
    }

    /// <summary>
    /// 多个素材加载
    /// </summary>
    private void multipleRealViewLoader()
    {
        bool isEmpty = false;
        if (EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list.Count == 0)
        {
            isEmpty = true;
        }

        Debuger.Log("MutipleRealView : SelectedCellManager.selected_product_data_list.Count: " + EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list.Count);
        
       

        if (!ARInterface.init_image_target_already)
        {
            GL.Clear(false, true, UnityEngine.Color.black);
        }
        if (FurnitureController5.instance != null && FurnitureIconList.instance != null)
        {
            
            FurnitureIconList.instance.resetFurnitureIconList();
            Debuger.Log("SelectedCellManager.selected_product_data_list.Count: " + EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list.Count);
            if (!isEmpty)
            {
                for (int i = EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list.Count, j = 0; j < i; j++)
                {
                    FurnitureController5.instance.displayFurniture((EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list[j] as EnhancedScrollerDemos.MultipleCellTypesDemo.ProductData).para);
                    if (ProductInfoParse.instance != null)
                    {
                        ProductInfoParse.instance.addClickNum((EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list[j] as EnhancedScrollerDemos.MultipleCellTypesDemo.ProductData).para);
                    }
                }
            }
            else
            {
                Debuger.Log("LoadARContent, Multiple Pictures!");
                // Fallback path: each PictureData's para is copied into a fresh ProductPara so
                // pictures go through the same display and click-count calls as products. For
                // example, zero products and three pictures give three new ProductPara objects and
                // three displayFurniture calls.
                for (int i = EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_picture_data_list.Count, j = 0; j < i; j++)
                {
                    


                    EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara _temp_para = new EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara();
                    _temp_para.importPictureData((EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_picture_data_list[j] as EnhancedScrollerDemos.MultipleCellTypesDemo.PictureData).para);

                    FurnitureController5.instance.displayFurniture(_temp_para);
                    if (ProductInfoParse.instance != null)
                    {
                        ProductInfoParse.instance.addClickNum(_temp_para);
                    }

                }
            }

            FurnitureIconList.instance.clearPreModels();

            ModelManager5.instance.removeModels();
        }
    }

    private void measureContentLoader()
    {
        if (ARInterface.instance != null)
        {
            // Measure mode only enables size setting on ARInterface; it displays no models and
            // does no cleanup.
            ARInterface.instance.enableSetSize(true);
        }
        
    }



    /// <summary>
    /// Starts the download as a coroutine owned by this component, so it runs only while this
    /// GameObject stays active.
    /// </summary>
    public void loadPictureThread(string _url,GameObject _plane,CreatMural _creatMural)
    {

        StartCoroutine(loadProductImage(_url,_plane));

    }
    
    
    public IEnumerator loadProductImage(string iconUrl, GameObject go)
    {
        Debuger.Log("creatmural loadProductImage!!!99999999999999999999999999999");
        bool isDownLoadError = false;
        float currentTime = 0;
        WWW www = new WWW(iconUrl);
        Debuger.Log("icon url is :" + iconUrl);
        // An error already present right after the request is created takes the early path: it
        // shows the error message, clears the material's texture and skips the wait loop.
        if (www.error != null)
        {
            StartCoroutine(MainUI.instance.SetObjFalse(ARInterface.instance.Wrong_code_news, ARInterface.instance.Wrong_code_newsText, "加载出现错误", 1));
            www.Dispose();
            go.GetComponent<MeshRenderer>().material.mainTexture = null;
            isDownLoadError = true;
            Debuger.Log("creatmural loadProductImage!!! www.error: " + www.error);
        }
        // Polls instead of yielding on the request so it can give up: each pass adds spanTime to
        // the counter and then waits spanTime. With spanTime 0.5 and overTime 2, the counter
        // reaches 2.5 after five waits; the next check finds 2.5 > 2, and the request is disposed
        // as timed out.
        while (!isDownLoadError && !www.isDone)
        {
            

            Debuger.Log("currentTime is " + currentTime + ", overTime is " + StaticFunctionList.overTime+" , 9999999999999999");

            if (currentTime > StaticFunctionList.overTime)
            {

                www.Dispose();
                isDownLoadError = true;
                break;

            }
            else
            {

                Debuger.Log("9999999999 spanTime: " + StaticFunctionList.spanTime);
                currentTime += StaticFunctionList.spanTime;



            }

            yield return new WaitForSeconds(StaticFunctionList.spanTime);

        }
        Debuger.Log("creatmural loadProductImage!!!99999 currentTime is " + currentTime);
        // A request that finished with an error is treated as failed too.
        if (!isDownLoadError && www.error != null)
        {
            isDownLoadError = true;
            Debuger.Log("99999999999creatmural loadProductImage!!! #########  www.error:" + www.error);
        }

        Debuger.Log("creatmural loadProductImage!!!99999 isDownloadError is " + currentTime);
        // The texture is applied only on success; after a timeout or a late error the material
        // keeps whatever texture it had.
        if (!isDownLoadError && www.isDone)
        {
            Texture2D tex = www.texture;
            Debuger.Log("9999999999creatmural loadProductImage!!! load success #########################");
            go.GetComponent<MeshRenderer>().material.mainTexture = tex;

        }
        else
        {
            Debuger.Log("9999999999, not set texture!!!");
        }
        yield return null;
        
    }
}
