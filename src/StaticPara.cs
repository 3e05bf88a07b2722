/*
 * Holds a single static key string, the same value as StaticFunctionList.pid_key.
 */
using UnityEngine;
using UnityEngine.UI;  

public class StaticPara : MonoBehaviour {

	public static string pid_key = "#";
}
