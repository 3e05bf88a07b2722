/*
 * Fills a fixed row of furniture icons with models in order and tracks the models that a reset has
 * set aside. A reset saves each filled icon's model into pre_model_info, clears the icons and
 * starts filling from slot 0 again. Adding a saved model takes it back off that list, so
 * clearPreModels later removes clone objects only for models that were not re-added.
 */
using UnityEngine;
using System.Collections.Generic;

public class FurnitureIconList : MonoBehaviour
{

    public List<FurnitureIcon> furniture_icons;
    /// <summary>
    /// Number of leading icons in furniture_icons that hold a model, which is also the index of the
    /// next free slot.
    /// </summary>
    public int num;
    public static FurnitureIconList instance;
    public List<ModelInfo5> pre_model_info;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }


    public void addModelInfo5IntoFurnitureIconList(ModelInfo5 _modelinfo5)
    {
        Debuger.Log("FurnitureIconList.addModelInfo5IntoFurnitureIconList");
        // When every slot is full (num equals Count), the model is not placed, but it is still
        // taken off pre_model_info below.
        if (num <= furniture_icons.Count - 1)
        {

            furniture_icons[num].addFurnitureObject(_modelinfo5);
            num++;

        }
        if (pre_model_info != null && pre_model_info.Contains(_modelinfo5))
        {
            pre_model_info.Remove(_modelinfo5);
        }
    }
    //点击回退时的重制
    public void resetFurnitureIconList()
    {

        if (pre_model_info == null)
        {
            pre_model_info = new List<ModelInfo5>();
        }
        for (int i = 0; i < num; i++)
        {
            pre_model_info.Add(furniture_icons[i].mModelInfo5);//存储当前列表图标关联的除法管理类
            furniture_icons[i].reset();//重置每一个图标的值
        }
        num = 0;//重置图标数
    }

    public void clearPreModels()
    {
        if (pre_model_info != null)
        {

            for (int i = pre_model_info.Count, j = 0; j < i; j++)
            {
                pre_model_info[j].removeCloneObjects();
            }
            pre_model_info.Clear();
        }
    }

    public void getIconForFurnitureIcon(FurnitureIcon _icon)
    {

        StartCoroutine(_icon.loadIcon());
    }

}
