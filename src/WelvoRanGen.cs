/*
 * Serializes the placed furniture to JSON. For each icon in FurnitureIconList that has clones, it
 * writes the product id and, for every clone, its world position and rotation. The output has the
 * shape {"models":[{"productId":…,"instance":[{"position":[{x,y,z}],"rotation":[{x,y,z}]}]}]}. The
 * string is logged and returned; null means no FurnitureIconList instance exists.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class WelvoRanGen : MonoBehaviour
{
    //生成家居套装json数据
    public static string exportWelvoRaJson()
    {
        if (FurnitureIconList.instance == null)
        {
            return null;
        }
        List<FurnitureIcon> icons = FurnitureIconList.instance.furniture_icons;
        int n = icons.Count;

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        JsonWriter writer = new JsonWriter(sb);
        writer.WriteObjectStart();
        writer.WritePropertyName("models");
        writer.WriteArrayStart();
        for (int i = 0; i < n; i++)
        {
            // Icons with no model info, a null clone list or an empty one are skipped and add no
            // entry. For example, three icons of which only one has two clones give one model with
            // two instances.
            if (icons[i].mModelInfo5 == null)
            {
                continue;
            }
            if (icons[i].mModelInfo5.clone_objs == null)
            {
                continue;
            }
            if (icons[i].mModelInfo5.clone_objs.Count == 0)
            {
                continue;
            }
            writer.WriteObjectStart();//每个ProductId
            writer.WritePropertyName("productId");
            writer.Write(icons[i].mModelInfo5.para.product_id);
            writer.WritePropertyName("instance");
            writer.WriteArrayStart();
            int clone_num = icons[i].mModelInfo5.clone_objs.Count;
            for (int j = 0; j < clone_num; j++)
            {
                writer.WriteObjectStart();
                GameObject mObj = icons[i].mModelInfo5.clone_objs[j];
                writer.WritePropertyName("position");//position
                // Position and rotation are each wrapped in a one-element array holding an object,
                // not written as a bare object.
                writer.WriteArrayStart();
                writer.WriteObjectStart();//每个克隆体
                writer.WritePropertyName("x");
                // Coordinates are written as strings from ToString() in world space, with a dot for the
                // decimal point on every locale, not as JSON numbers, so readers must parse strings.
                writer.Write(mObj.transform.position.x.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WritePropertyName("y");
                writer.Write(mObj.transform.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WritePropertyName("z");
                writer.Write(mObj.transform.position.z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteObjectEnd();
                writer.WriteArrayEnd();
                writer.WritePropertyName("rotation");//rotation
                writer.WriteArrayStart();
                writer.WriteObjectStart();//每个克隆体
                writer.WritePropertyName("x");
                // Rotation is written as world-space Euler angles in degrees, which Unity reports
                // in the 0 to 360 range.
                writer.Write(mObj.transform.rotation.eulerAngles.x.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WritePropertyName("y");
                writer.Write(mObj.transform.rotation.eulerAngles.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WritePropertyName("z");
                writer.Write(mObj.transform.rotation.eulerAngles.z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteObjectEnd();
                writer.WriteArrayEnd();
                // Every WriteObjectStart and WriteArrayStart has a matching end call; the nesting
                // must stay balanced for the output to be valid JSON.
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();
            writer.WriteObjectEnd();
        }
        writer.WriteArrayEnd();
        writer.WriteObjectEnd();
        Debuger.Log(sb.ToString());
        return sb.ToString();
    }
}
