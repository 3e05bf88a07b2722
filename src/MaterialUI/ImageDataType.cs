/*
 * Two image source kinds; the zero default is Sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MaterialUI
{
    public enum ImageDataType
    {
        Sprite,
        VectorImage
    }
}
