/*
 * Builds a wall picture from two scaled objects. CombinationMural shows the picture and its frame,
 * asks ARContent to load each image onto its object, and scales both. DirectCreatMural hides the
 * frame and shows the picture alone. Both methods resize the box collider to match the size that
 * is shown.
 */
using UnityEngine; 
using System.Collections;
public class CreatMural : MonoBehaviour {
	public GameObject frame_go;						//画框obj
	public GameObject mural_go;						//壁画obj

	private BoxCollider mBoxCollider;				//碰撞器

	private string path;

	void Awake()
	{
		path=StaticFunction.GetPersistentDataPath();
		mBoxCollider=GetComponent<BoxCollider>();
	}
		



	public void CombinationMural(float _frame_width,float _frame_height,string _frame_url,float _picture_width,float _picture_height,string _picture_url)
	{
		frame_go.SetActive(true);
		mural_go.SetActive(true);
		// If ARContent.intance is missing, only the images are skipped; the objects are still
		// shown and scaled.
		if(ARContent.intance!=null)
		{
			ARContent.intance.loadPictureThread(_picture_url,mural_go,this);
			ARContent.intance.loadPictureThread(_frame_url,frame_go,this);
		}
		else
			Debuger.Log("Sorry, ARContent.instance is null");

		mural_go.transform.localScale=new Vector3(_picture_width,_picture_height,1);
		frame_go.transform.localScale=new Vector3(_frame_width,_frame_height,1);
		// The collider takes the frame's width on x and its height on z, with a fixed 12 on y, so
		// the picture size does not affect it here.
		mBoxCollider.size=new Vector3(_frame_width,12f,_frame_height);
	}

	public void DirectCreatMural(string url,float mural_width,float mural_height)
	{
		frame_go.SetActive(false);
		mural_go.SetActive(true);
		mural_go.transform.localScale=new Vector3(mural_width,mural_height,1);
		mBoxCollider.size=new Vector3(mural_width,12f,mural_height);
		if(ARContent.intance!=null)
			ARContent.intance.loadPictureThread(url,mural_go,this);
		else
			Debuger.Log("ARContent.instance is null!");
	}
	
	[System.Obsolete("可以使用ARContent 中的loadPictureThread")]
	IEnumerator loadProductImage(string iconUrl,GameObject go)
	{
		bool isDownLoadError=false;//下载错误暂时由default， 显示dehi图
		float currentTime = 0;
		WWW www = new WWW(iconUrl);
		// This check runs right after the request is created, before any wait. On failure it shows
		// a one-second notice through MainUI and clears the mesh texture.
		if (www.error != null)
		{
			StartCoroutine(MainUI.instance.SetObjFalse(ARInterface.instance.Wrong_code_news,ARInterface.instance.Wrong_code_newsText,"加载出现错误",1f));
			www.Dispose();
			go.GetComponent<MeshRenderer>().material.mainTexture = null;
			isDownLoadError=true;

		}
		while (!www.isDone) 
		{
			if (currentTime > StaticFunctionList.overTime) 
			{
				www.Dispose ();
				break;
			}
			currentTime += StaticFunctionList.spanTime;
			yield return new WaitForSeconds (StaticFunctionList.spanTime);


		}
		
		if (!isDownLoadError&&www.isDone)
		{
			Texture2D tex = www.texture;
			go.GetComponent<MeshRenderer>().material.mainTexture = tex;
		}

		yield return null;

	}
}
