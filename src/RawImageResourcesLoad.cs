/*
 * Loads the named texture from Resources into m_RawImage each time the object is enabled and keeps
 * it in m_Texture2D. It releases the texture again when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RawImageResourcesLoad : MonoBehaviour
{
    [SerializeField]
    private string m_ResourcesName;
    [SerializeField]
    private RawImage m_RawImage;

    private Texture m_Texture2D;

    public void OnDisable()
    {
        Debuger.Log("RawImageResourcesLoad OnDisable!");
        // The RawImage and the field are cleared before unloading, so nothing here still points at
        // the released texture.
        m_RawImage.texture = null;
        Texture tempTexture2D = m_Texture2D;
        m_Texture2D = null;
        Resources.UnloadAsset(tempTexture2D);
    }

    public void OnEnable()
    {
        Debuger.Log("OnEnable!!!");
        // If the loaded asset is not a Texture, the cast gives null and the RawImage shows no
        // texture.
        m_Texture2D = Resources.Load(m_ResourcesName) as Texture;
        Debuger.Log("m_ResourcesName: " + m_ResourcesName);
        m_RawImage.texture = m_Texture2D;
    }
}
