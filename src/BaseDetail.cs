/*
 * A base screen component for showing one product's details. It holds the UI fields that a derived
 * class fills in, and makes sure the persistent data directory exists when it starts. It can also
 * put a placeholder into every field. Derived classes override Start and clearThisInterface, and
 * path is assigned only in the base Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class BaseDetail : MonoBehaviour
{
    [HideInInspector]
    public UIStateEnum mPreUi;
    public Image icon_Image;

    public Text product_Name;

    public Text storeAddres;    //店名字+地址

    public Text Seller;          //卖主名字

    public Text product_Type;    //产品类型
    public Text product_Material;//产品材质
    public Text product_Size;     //产品尺寸
    public Text product_Description;
    public Text store_phone_text;
    public Text store_mobile_text;

    public Text likeNum;

    public Button back_Btn;
    public Button addFavorityBtn;
    public Button seeBtn;

    /// <summary>
    /// This is the persistent data folder. It stays null until Start runs.
    /// </summary>
    protected string path;
    protected Texture2D tex;

    public bool is_icon_image_downloaded;

    public Button store_phone_btn;
    public Button store_mobile_btn;


    protected virtual void Start()
    {
        path = StaticFunction.GetPersistentDataPath();
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// Writes the same "- -" placeholder into every text field and clears the icon sprite, so no
    /// earlier product's values stay on screen.
    /// </summary>
    public virtual void clearThisInterface()
    {
        string bs = "- -";
        Seller.text = bs;
        product_Name.text = bs;
        storeAddres.text = bs;
        likeNum.text = bs;
        product_Type.text = bs;
        product_Material.text = bs;
        product_Size.text = bs;
        product_Description.text = bs;
        store_mobile_text.text = bs;
        store_phone_text.text = bs;
        icon_Image.sprite = null;
    }
}
