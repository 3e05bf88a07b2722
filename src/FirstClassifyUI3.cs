/*
 * Shows one first-level category as a clickable tile. Awake hides the label and clears the sprite
 * until data arrives. SetClassifyInfo then loads the image from the category's URL, shows the
 * name, and stores the index. The tile's Button passes that index to
 * AreaClassifyUI3.instance.OpenSecondClassifyUI when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstClassifyUI3 : MonoBehaviour
{
    [SerializeField]
    private Image mImage;

    [SerializeField]
    private Text mText;

    [SerializeField]
    private int mIndex = -1;

    [SerializeField]
    private SecondClassifyItemList3 mSecondClassifyItemList3;

    private bool isDisplaySecondClassifyUI = false;


    void Awake()
    {
        mText.gameObject.SetActive(false);
        mImage.sprite = null;
    }

    public void SetClassifyInfo( Galbevel.Data.FirstCategory _cate, int _index)
    {
        mImage.gameObject.SetActive(true);
        SetImage(mImage, _cate.img_url);
        mText.text = _cate.name;
        mText.gameObject.SetActive(true);

        mIndex = _index;

        // Clearing old listeners first stops repeated SetClassifyInfo calls from stacking
        // handlers, so one click opens the second-level UI only once.
        gameObject.GetComponent< Button >().onClick.RemoveAllListeners();
        gameObject.GetComponent< Button >().onClick.AddListener(delegate ()
        {   
            // The delegate reads mIndex when the click happens, not when the handler is added, so
            // it always uses the latest index.
            AreaClassifyUI3.instance.OpenSecondClassifyUI( mIndex);
        });
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    /// <param name="_image"></param>
    /// <param name="_icon_url"></param>
    private void SetImage(Image _image, string _icon_url)
    {
        // The ImageLoader is added on first use and reused on later calls.
        var mLoader = _image.gameObject.GetComponent<Galbevel.Common.ImageLoader>();
        if (mLoader == null)
        {
            mLoader = _image.gameObject.AddComponent<Galbevel.Common.ImageLoader>();

        }
        mLoader.loadImage(StaticFunctionList.GetImageUrl(_icon_url));
    }
}
