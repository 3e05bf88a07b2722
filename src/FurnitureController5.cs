/*
 * Passes product parameters to the ModelManager5 singleton to create and display models, and does
 * nothing whenever that singleton is null. Start can wipe Unity's asset bundle cache and keeps a
 * ModelManager5 reference, though the display methods go through ModelManager5.instance rather
 * than that field. Products without a real view are shown as virtual furniture; the others load
 * from an asset bundle whose URL comes from the product's unique model name. runAnimation forwards
 * to a ModelInfo5 that must be assigned first.
 */
using UnityEngine;
using System.Collections.Generic;

public class FurnitureController5 : MonoBehaviour {

    public bool isShowDirect = true;//default、cancel:true 直接显示模型
    public static FurnitureController5 instance;
    void Awake()
    {
        instance = this;
    }
    GameObject currentEnableObject;

    ModelManager5 mModelManager5;

    public bool isRemoveCache;

    public ModelInfo5 mModelInfo5;

    public bool isProcessBarVisbile;



    public GameObject actionBtn;

    void Start () {
        
        if (isRemoveCache)
        {
            // Caching.CleanCache empties Unity's downloaded asset bundle cache, so later bundle
            // loads fetch from the network again.
            Caching.CleanCache();
        }
        if (ModelManager5.instance == null)
        {
            mModelManager5 = new ModelManager5();
        }
        else
        {
            mModelManager5 = ModelManager5.instance;
        }

    }


    /// <summary>
    /// 显示多个
    /// </summary>
    public void displayFurnitures(List<EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara> _para_list)
    {
        if (ModelManager5.instance != null)
        {
            Debuger.Log("display furnitures!!!");
            ModelManager5.instance.createModelInfos(_para_list);
        }
    }
    /// <summary>
    /// 单个显示，需要给点设置模型位置
    /// </summary>
    public void displayFurniture(EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara _para)
    {

        if(ModelManager5.instance!=null)
        {
           
            // The false argument is passed through to createModelInfo; the overload below passes a
            // position and rotation list instead.
            ModelManager5.instance.createModelInfo(_para,false);
        }
    }
    public void displayFurniture(EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara _para, List<Vector3> _pos_rot_list)
    {
        if (ModelManager5.instance != null)
        {

            ModelManager5.instance.createModelInfo(_para, _pos_rot_list);
        }
    }
    public void downloadAssetBundleAndDisplayModel(EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara _para)
    {
        if (ModelManager5.instance != null)
        {

                    if(_para==null)
                    {
                        return;
                    }

               
                        //如果仅模型，直接创建模型
                        if (!_para.hasRealView)
                        {
                            Debuger.Log("create virtual Furniture!!!!");
                            ModelManager5.instance.displayVirtualFurniture(_para);

                        }
                        //如果有实景，下载realview
                        else
                        {

                            string _url = StaticFunctionList.getAbURLForAssetBundle(_para.uniquemodelname);
                            // Width and length are multiplied by ten before being passed on, so a
                            // width of 1.2 arrives as 12. A false return is only logged.
                            if (!ModelManager5.instance.displayGameObjectFromAssetBundle(_url, _para.uniquemodelname, 0, _para.product_width*10, _para.product_length*10, false,true))
                            {
                                Debuger.Log("error when ModelManager5.instance.displayGameObjectFromAssetBundle!!");
                            }
                            else
                            {

                                Debuger.Log("downloadAssetBundleAndDisplayModel controller5");
                            }
                        }
               

            }

        }
    public void setModelInfo5(ModelInfo5 _info)
    {
        mModelInfo5 = _info;
    }

    //暂时不用
    public void setActionBtnVisble()
    {
      
    }

    public void runAnimation()
    {
        // Throws if mModelInfo5 was never set through setModelInfo5 or the inspector.
        mModelInfo5.runAnimation();

    }
   
}
