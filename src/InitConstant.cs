/*
 * Holds a static table of three-digit area-code prefixes, filled when the component is enabled,
 * and a static check of whether a number starts with one of them.
 */
using UnityEngine;

public class InitConstant : MonoBehaviour
{
    public static string[] codes;

    void OnEnable()
    {
        //区域号码数通常较短，并且该区域号码中不存在大块区域使用相同的数字开头。这使得识别区域号码更加容易。
        codes = new string[] {   "010","020", "021", "022", "023", "024", "025", "026", "027", "028" ,"029","852","853" };
    }

    /// <summary>
    /// Only the first three characters are compared: "02112345678" gives "021" and returns true,
    /// while null or shorter input returns false. codes stays null until some InitConstant has been
    /// enabled, so that must happen first.
    /// </summary>
    public static bool AreaCode(string num)
    {
        if (num == null || num.Length < 3)
        {
            return false;
        }
        num = num.Substring(0, 3);
        foreach (string code in codes)
        {
            if (num == code)
            {
                return true;
            }
        }
        //没找到返回false
        return false;
    }
}
