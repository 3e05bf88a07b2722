/*
 * Binds one loaded model to an icon slot. addFurnitureObject shows the slot and asks
 * FurnitureIconList to fill the image. loadIcon reads a cached JPG named after the product id, or
 * hands the icon to TextureLoad to download. A click places another copy only after the model has
 * finished downloading, and reset empties the slot for reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.IO;

/// <summary>
/// AR界面左侧的家具图标：显示已加载模型的图标，点击再摆放一个该家具
/// </summary>
public class FurnitureIcon : MonoBehaviour, IPointerClickHandler
{
    public ModelInfo5 mModelInfo5;
    public Image image;

    public void addFurnitureObject(ModelInfo5 _modelinfo5)
    {
        mModelInfo5 = _modelinfo5;
        gameObject.SetActive(true);
        image.sprite = null;
        FurnitureIconList.instance.getIconForFurnitureIcon(this);
    }

    //重置图标
    public void reset()
    {
        mModelInfo5 = null;
        image.sprite = null;
        gameObject.SetActive(false);
    }

    //加载图标：先查本地图片，没有则下载
    public IEnumerator loadIcon()
    {
        if (mModelInfo5 == null || mModelInfo5.para == null)
        {
            yield break;
        }
        // The path is joined with no separator, so GetPersistentDataPath must end with one for the
        // file to sit inside that folder.
        string fileName = StaticFunction.GetPersistentDataPath() + mModelInfo5.para.product_id + ".jpg";
        if (File.Exists(fileName))
        {
            WWW www = new WWW("file:///" + fileName);
            yield return www;
            Texture2D tex = www.texture;
            // The pivot (0,0) is the bottom-left corner; the sprite covers the whole texture.
            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
            www.Dispose();
        }
        else if (TextureLoad.instance != null)
        {
            TextureLoad.instance.DownloadImages(this);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks during download, or after reset, are ignored.
        if (mModelInfo5 != null && mModelInfo5.downloadState == ModelInfo5.DownloadState.Downloaded)
        {
            mModelInfo5.createFurniture();
        }
    }
}
