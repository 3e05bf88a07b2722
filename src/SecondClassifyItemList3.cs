/*
 * Fills sub-category buttons for a first-level category, five per row, and hides the unused ones.
 * It sets the height through LayoutElement.preferredHeight, so a parent layout decides the final
 * size. Nothing is hidden in Awake, so buttons stay as set in the scene until SetFirstClassifyPara
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SecondClassifyItemList3 : MonoBehaviour
{
    [SerializeField]
    private List<AreaClassifyBtnClick> mAreaClassifyBtnList;

    private const int mFirstHeight = 110;
    private const int mIntervalHeight = 100;
    private const int mItemNumberInEachLine = 5;

    void Awake()
    {
    }

    void Start()
    {
    }

    public void SetFirstClassifyPara(Galbevel.Data.FirstCategory _cate)
    {
        int mCurrentLen = _cate.sub_cat.Count;
        // This is ceiling division by 5. For example, 11 items give (11+4)/5 = 3 rows.
        int mLineNum = (mCurrentLen + mItemNumberInEachLine - 1) / mItemNumberInEachLine;
        SetLine(mLineNum);

        // The loop is clamped to the pool size, while the height still uses the unclamped row
        // count.
        if (mAreaClassifyBtnList.Count < mCurrentLen)
        {
            mCurrentLen = mAreaClassifyBtnList.Count;
        }

        for (int i = 0; i < mCurrentLen; i++)
        {
            mAreaClassifyBtnList[i].SetClassifyStr(_cate.name, _cate.sub_cat[i].name);
            mAreaClassifyBtnList[i].gameObject.SetActive(true);
        }

        // This logs the clamped count, which is the number of buttons actually filled.
        Debuger.Log("Set Second Classify List For:　" + _cate.name + " , len = " + mCurrentLen);

        /// 将多余的内容关闭
        if (mAreaClassifyBtnList.Count >= mCurrentLen)
        {
            int mAllCount = mAreaClassifyBtnList.Count;
            // Hiding from mCurrentLen onward clears buttons left active by an earlier, larger
            // category.
            for (int i = mCurrentLen; i < mAllCount; i++)
            {
                mAreaClassifyBtnList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 显示多少行，后续可以直接拉伸，列表是滚动的
    /// </summary>
    /// <param name="_line_num"></param>
    private void SetLine(int _line_num)
    {
        if (_line_num == 0)
        {
            _line_num = 1;
        }

        // For example, 3 rows give 2*100+110 = 310. A LayoutElement must be on the same
        // GameObject, or GetComponent returns null and this line throws.
        this.gameObject.GetComponent<LayoutElement>().preferredHeight = (_line_num - 1) * mIntervalHeight + mFirstHeight; //指定高度

    }
}
