/*
 * Ties a Resources sprite to the object's active lifetime: the named sprite is loaded into m_Image
 * each time the object is enabled and released again when it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageResourcesLoad : MonoBehaviour
{
    [SerializeField]
    private string m_ResourcesName;
    [SerializeField]
    private Image m_Image;

    private Texture m_Texture2D;

    public void OnDisable()
    {
        Sprite m_Sprite = m_Image.sprite;
        // The Image is cleared before the asset is unloaded, so it never keeps pointing at a
        // released sprite.
        m_Image.sprite = null;
        Resources.UnloadAsset(m_Sprite);
    }

    public void OnEnable()
    {
        Debuger.Log("OnEnable!!!");
        Debuger.Log("Load Sprite: " + m_ResourcesName);
        m_Image.sprite = Resources.Load<Sprite>(m_ResourcesName);
        Debuger.Log("m_ResourcesName: " + m_ResourcesName);
    }
}
