/*
 * Holds public scene references and an id list, plus a private dictionary; Start and Update are
 * empty, so the component has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class ProductModelManager : MonoBehaviour {

	public GameObject parent;
	public GameObject son;
	public GameObject measure_plane;
	
	public static ProductModelManager instance;
	public string current_son_object;
	public ProductARModelInfo currentModelInfo;
	public List<string> ar_model_id;

	
	private Dictionary<string,ProductARModelInfo> display_modelinfo_dict = new Dictionary<string,ProductARModelInfo>();

	public int max_model_num = 5;

	void Start () {
	}
	

	void  Update () {

	}
}
