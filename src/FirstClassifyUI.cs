/*
 * Fills one row of category icons and names from the front of a shared list, and wires each icon
 * to open its second-level panel. SetClassifyInfo takes at most as many categories as the row has
 * image slots. It removes each one from the list, so the caller can pass the rest to the next row.
 * For each filled slot it makes sure a hidden SecondClassifyItemList3 child exists, gives it the
 * category, and adds a click handler that calls AreaClassifyUI3.instance.OpenSecondClassifyUI with
 * this row and the slot index.
 */
using UnityEngine;
using UnityEngine.UI;
using Galbevel.Common;
using Galbevel.Data;
using UnityEngine.Events;
using System.Collections.Generic;

// 用于在展示 AreaClassifyUI界面中的 脚本
public class FirstClassifyUI : MonoBehaviour {
    /// <summary>
    /// mImageList and mTextList pair up by index. SetClassifyInfo reads mTextList at every image
    /// index, so it needs at least as many texts as images.
    /// </summary>
    [SerializeField]
    private List<Image> mImageList;
    [SerializeField]
    private List<Text> mTextList;

    [SerializeField]
    public List<SecondClassifyItemList3> mSecondClassifyItemLists;

    private bool isDisplaySecondClassifyUI;

    private void Awake() {
        // 将 文字 隐藏
        int firstSize = mTextList.Count;
        // With no texts the method returns before it clears any sprites.
        if (firstSize == 0) {
            return;
        }
        for (int i = 0; i < firstSize; i++) {
            mTextList[i].gameObject.SetActive(false);
        }

        // 将 图片 隐藏
        firstSize = mImageList.Count;
        if (firstSize == 0) {
            return;
        }
        for (int i = 0; i < firstSize; i++) {
            mImageList[i].sprite = null;
        }
    }

    /// <summary>
    /// 将 所有一级分类 的图片和文字 设置好。
    /// 并且为点击事件添加监听
    /// </summary>
    /// <param name="list"></param>
    public void SetClassifyInfo(List<Galbevel.Data.FirstCategory> list) {
        int firstSize = list.Count;
        // Example: 7 entries and 4 slots fill slots 0 to 3 and leave 3 entries. 3 entries fill
        // slots 0 to 2, and the loop below hides slot 3.
        if (firstSize > mImageList.Count) {
            firstSize = mImageList.Count;
        }

        FirstCategory tempInfo;
        for (int i = 0; i < firstSize; i++) {
            // Always takes the front entry, because the previous one was removed at the end of the
            // last iteration.
            tempInfo = list[0];

            {// 设置 图片 和文字
                mImageList[i].gameObject.SetActive(true);
                SetImage(mImageList[i], tempInfo.img_url);
                mTextList[i].text = tempInfo.name;
                mTextList[i].gameObject.SetActive(true);
            }

            {// 创建 第二级 classifyUI 子项

                while (mSecondClassifyItemLists.Count <= i) {
                    SecondClassifyItemList3 itemList = AddSecondClassifyPanel(list[0].name+"_secondlist");
                    mSecondClassifyItemLists.Add(itemList);
                    itemList.gameObject.SetActive(false);
                }

                mSecondClassifyItemLists[i].SetFirstClassifyPara(tempInfo);
            }



            // 删除当前数据
            list.Remove(tempInfo);


            // 为点击事件添加监听
            GameObject thisObj = mImageList[i].gameObject;
            // A for-loop variable is shared by all iterations, so each handler captures this
            // per-iteration copy to get its own slot index.
            var index = i;
            thisObj.GetComponent<Button>().onClick.AddListener(delegate () {
                AreaClassifyUI3.instance.OpenSecondClassifyUI(this, index);
            });
        }

        if (firstSize <= mImageList.Count) {
            int imagesCount = mImageList.Count;
            for (int i = firstSize; i < imagesCount; i++) {
                mImageList[i].gameObject.SetActive(false);
                mTextList[i].gameObject.SetActive(false);
            }
        }
    }

    private void SetClassfyInfo() {

    }

    private SecondClassifyItemList3 AddSecondClassifyPanel(string _name= "defaultSecondClassifyPanel") {
        GameObject secondClaPanel = Instantiate(Resources.Load("SecondSubClassifyUI3") as GameObject);
        secondClaPanel.transform.SetParent(gameObject.transform, false);
        secondClaPanel.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
        secondClaPanel.transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
        secondClaPanel.name = _name;
        return secondClaPanel.GetComponent<SecondClassifyItemList3>();
    }

    private void SetImage(Image _image, string _icon_url) {
        ImageLoader img_loader = _image.gameObject.GetComponent<ImageLoader>();
        if (img_loader == null) {
            img_loader = _image.gameObject.AddComponent<ImageLoader>();
        }
        img_loader.loadImage(StaticFunctionList.GetImageUrl(_icon_url));
    }
}
