/*
 * Returns a fixed subfolder path under Unity's persistent data directory, ending in a slash.
 */
using UnityEngine;
public class StaticFunction
{
    public static string GetPersistentDataPath()
    {
        return Application.persistentDataPath + "/ZalteVio/";
    }
}
