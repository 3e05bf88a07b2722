/*
 * Downloads two files in sequence from base_url, an XML file and then a data file, and writes each
 * into a dataset folder under Unity's persistent data path. downloadRecoData starts the coroutine,
 * and Start must have run first so that data_path is set. A failed download is logged and skipped,
 * but the second download still runs. An existing file is logged and then overwritten.
 */
using System.Collections;
using System.IO;
using System.Net.Mime;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class DatasetWWW : MonoBehaviour
{
	public string xmlname = "rmb.xml";
	public string dataname = "rmb.dat";
	public string base_url = "http://assets.shop.example/recodata/";
	
	private bool dataset_loaded = false;
	private string data_path = string.Empty;
	WWW www;
	// Use this for initialization
	void Start ()
	{
		// The trailing slash matters because file paths are built by appending the name directly,
		// for example data_path + "rmb.xml".
		data_path = Application.persistentDataPath + "/dataset/";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void downloadRecoData()
	{
		StartCoroutine(downloadDataSetFromInternet());
	}
	
	public IEnumerator downloadDataSetFromInternet()
	{
		
		www = new WWW(base_url + xmlname);
		// Yielding the WWW suspends the coroutine until the request finishes, so the checks below
		// see the final result.
		yield return www;

		if (!www.isDone) {
			Debuger.Log ("xml data download not finised in downloadSingleBundle() !!!");
		}

		if (www.error!=null) {
			Debuger.Log ("Download xml data error: "+ xmlname + " ," + www.error);
			www.Dispose();
		} else {
			Debuger.Log ("Complete Download XML: "+ xmlname);
			if(!Directory.Exists(data_path))
			{
				Directory.CreateDirectory(data_path);
			}
			// This only logs; WriteAllBytes below replaces the existing file.
			if(File.Exists(data_path+xmlname))
			{
				Debuger.Log("XML File already exist: " + data_path + xmlname);
			}
			File.WriteAllBytes(data_path+xmlname, www.bytes);
			www.Dispose();
		}
		
		// The www field is reused here; both branches above already disposed the first request.
		www = new WWW(base_url + dataname);
		Debuger.Log("Download dataname: "+ base_url + dataname);
		yield return www;
		if (!www.isDone) {
			Debuger.Log ("xml data download not finised in downloadSingleBundle() !!!");
		}
		
		if (www.error!=null) {
			Debuger.Log ("Download xml data error: "+ dataname + " ," + www.error);
			www.Dispose();
		} else {
			Debuger.Log ("Complete Download datafile: "+ dataname);
			if(!Directory.Exists(data_path))
			{
				Directory.CreateDirectory(data_path);
			}
			if(File.Exists(data_path+dataname))
			{
				Debuger.Log("data File already exist: " + data_path + dataname);
			}
			File.WriteAllBytes(data_path+dataname, www.bytes);
			www.Dispose();
		}
		
		
	}
}
