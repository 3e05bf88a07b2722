/*
 * Drives one key of an on-screen number pad: pressing its button appends the key's label to the
 * shared ARInterface input field.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyBoard : MonoBehaviour
{
    public static KeyBoard instance;

    public Button mybutton;
    public Text mylable;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        mybutton.onClick.AddListener(NumKeyOnclick);
    }

    public void NumKeyOnclick()
    {
        // A lone "0" in the field is replaced by the first key pressed instead of being kept as a
        // leading zero.
        if (ARInterface.instance.input.text.Trim() == "0")
        {
            ARInterface.instance.input.text = string.Empty;
        }
        ARInterface.instance.input.text += mylable.text;
        // The 删除 key first appends its own label, then this check empties the whole field.
        if (mylable.text == "删除")
        {
            ARInterface.instance.input.text = string.Empty;
        }
    }
}
