/*
 * Lays out a category's sub-categories as a grid of pooled buttons, five per row.
 * SetFirstClassifyPara first sizes the RectTransform height from the row count. It then fills and
 * shows as many buttons as the pool holds and hides the rest. Awake hides every button so none
 * show before data is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class SecondClassifyItemList : MonoBehaviour
{
    [SerializeField]
    private List<AreaClassifyBtnClick> mAreaClassifyBtnList;

    private const int mFirstHeight = 110;
    private const int mIntervalHeight = 100;
    private const int mItemNumberInEachLine = 5;

    void Awake()
    {
        int lLen = mAreaClassifyBtnList.Count;
        for (int i = 0; i < lLen; i++)
        {
            mAreaClassifyBtnList[i].gameObject.SetActive(false);
        }
    }

    void Start()
    {
    }

    public void SetFirstClassifyPara(Galbevel.Data.FirstCategory _cate)
    {
        Debuger.Log("Set Second Classify List For:　" + _cate.name);

        int mCurrentLen = _cate.sub_cat.Count;
        // This is ceiling division. For example, 7 items give (7+4)/5 = 2 rows, and 0 items give 0
        // rows, which SetLine raises to 1.
        int mLineNum = (mCurrentLen + mItemNumberInEachLine - 1) / mItemNumberInEachLine;
        SetLine(mLineNum);

        // Sub-categories beyond the pool size get no button. The height still comes from the full
        // count, so 12 items with 10 buttons size for 3 rows.
        if (mAreaClassifyBtnList.Count < mCurrentLen)
        {
            mCurrentLen = mAreaClassifyBtnList.Count;
        }

        for (int i = 0; i < mCurrentLen; i++)
        {
            mAreaClassifyBtnList[i].SetClassifyStr(_cate.name, _cate.sub_cat[i].name);
            mAreaClassifyBtnList[i].gameObject.SetActive(true);
        }

        /// 将多余的内容关闭
        if (mAreaClassifyBtnList.Count >= mCurrentLen)
        {
            int mAllCount = mAreaClassifyBtnList.Count;
            // Buttons past the filled count are hidden, which clears ones left active by an
            // earlier, larger category.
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
    private void SetLine( int _line_num)
    {
        // An empty category still reserves one row of height.
        if( _line_num == 0)
        {
            _line_num = 1;
        }

        Vector2 lPrefSize = this.gameObject.GetComponent<RectTransform>().sizeDelta;
        // The first row takes 110 and each extra row adds 100, so 2 rows give 210. The width is
        // kept.
        lPrefSize.y = (_line_num - 1) * mIntervalHeight + mFirstHeight;
        this.gameObject.GetComponent<RectTransform>().sizeDelta = lPrefSize;
    }
}
