// Stand-in for HighlightingSystem's HighlightableObject: there is no renderer, so it keeps the constant highlight state and colour the app sets.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    public bool constantly { get; private set; }
    public Color constantColor { get; private set; }

    public void ConstantOnImmediate(Color color)
    {
        constantColor = color;
        constantly = true;
    }

    public void ConstantOffImmediate() { constantly = false; }
}
