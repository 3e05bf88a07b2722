/*
 * Holds one product placed in a scene, either an asset-bundle model or a picture, under a parent
 * GameObject that can hang from an optional grand parent, together with a measure plane and any
 * placed clones. The constructors fill the name, size and loading action from a ProductPara.
 * startLoadingModelInfo and startLoadingPicture then hand the instance to ModelManager5. The
 * download coroutines share ModelManager5's name-to-info dictionary, so a second instance with the
 * same unique model name waits for the first one and clones its model instead of downloading it
 * again. After loading, the model is tagged, parented, hidden and bound to a SubInstanceInfo.
 * createFurniture and createFurnitures spawn copies tracked in clone_objs, and deleteModelInfo or
 * removeCloneObjects destroy them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class ModelInfo5{

	/// <summary>
	/// Only Notstart and DownloadWithError let startLoadingModelInfo start or restart a download.
	/// NullModelName is set when the product has no unique model name.
	/// </summary>
	public enum DownloadState:int{Notstart=0,Downloading=1,Downloaded=2,DownloadWithError=3,NullModelName=4}

	public enum DisplayState{Hide=0,DisplayFurniture=1,DisplayMeasurePlane=2}

	public enum AnimationState:int {NoAnimation=0,SimpleAnimation=1,MutipleAnimation=2}
	
	public ModelInfo5.DisplayState mDisplayState;

	string url;// url for asset bundle file used to generate assetbundle
	public string modelname;// product name
	int version;// version number of the asset bundle file
	
	public float width;
	public float length; 
	private float height;
	
	public bool isAnimation;
	public ModelInfo5.AnimationState mAnimationState;

	public List<string> subModels;
	public List<string> subAnimations;

	private string error_info=null;

	[SerializeField]
	public DownloadState downloadState=DownloadState.Notstart;
	[Obsolete("之后改变使用另外一个下载的指示参数")]
	public bool displayWhendownLoaded;
	/// <summary>
	/// Set by the constructors: LoadSingle when built with _display true, LoadMultiple when a valid
	/// position/rotation list is given, and Null otherwise.
	/// </summary>
	public LoadingActionEnum loadingAction=LoadingActionEnum.Null;// 1 loadsingle, 2 loadmultiple
	public enum LoadingActionEnum{Null=0,LoadSingle=1,LoadMultiple=2}
	/// <summary>
	/// Flat list of pairs, read by createFurnitures: even index is a position, the following odd
	/// index is its rotation.
	/// </summary>
	public List<Vector3> loadingObjList;// loading obj list
	public GameObject grand_parent;
	public GameObject parent_object;// 初始状态下，将体量显示
	public GameObject model_object;// model loaded from asset bundle
	public GameObject size_object;
	/// <summary>
	/// While another instance owns the download, a waiting instance copies the owner's www every
	/// frame, so both see the same request.
	/// </summary>
	public WWW www;

	public Sprite sprite_icon;
	public ProductPara para;
	/// <summary>
	/// Frame number when the instance was constructed, read from Time.frameCount.
	/// </summary>
	public int last_used_time;

	public List<string> locked_model_list;

	private Vector3 orginal_position;
	private Vector3 orginal_rotation;
	private Vector3 current_position;
	private Vector3 current_rotation;

	/// <summary>
	/// Created on first use by addCloneObject, so it stays null until a clone is added.
	/// </summary>
	public List<GameObject> clone_objs;
	
	public ModelInfo5()
	{
		
	}

	public ModelInfo5(ProductPara _para,GameObject _grand_parent, bool _display = true, bool _isAnimation = false)
	{
		// Picture products take their name and size from initPicture. Other products use
		// uniquemodelname plus a bundle url when real view is ready, or else a name such as
		// "product_id42" for id 42 with url left unset.
		para=_para;

		if (para.type == ProductPara.ParaType.Picture) {
			initPicture(_grand_parent);
		}
		
		else {
			if (_para.isRealViewReady) {
				url = StaticFunctionList.getAbURLForAssetBundle(_para.uniquemodelname);
				modelname = _para.uniquemodelname;
			} else {
				modelname = "product_id" + _para.product_id;
			}

			version = 1;
			width = _para.product_width;
			length = _para.product_length;
			
			parent_object = new GameObject();
			parent_object.name=modelname;
			
			displayWhendownLoaded=_display;
			if(_display){
				loadingAction=LoadingActionEnum.LoadSingle;
			}else{
				loadingAction=LoadingActionEnum.Null;
			}

			isAnimation=_isAnimation;
			grand_parent=_grand_parent;
			if(_grand_parent!=null) parent_object.transform.parent=_grand_parent.transform;

			last_used_time = Time.frameCount;
		}
	}
	
	public ModelInfo5(ProductPara _para,GameObject _grand_parent, List<Vector3> _pos_rot_list){
		// The list is accepted only with a non-zero even count. Four entries give two furnitures
		// from [0],[1] and [2],[3]. Three entries, an empty list or null leave loadingAction at
		// Null and loadingObjList unset.
		para=_para;
		
		if(para.type == ProductPara.ParaType.Picture){
			initPicture(_grand_parent);
		}
		else{
			
			if (_para.isRealViewReady) {
				url = StaticFunctionList.getAbURLForAssetBundle(_para.uniquemodelname);
				modelname = _para.uniquemodelname;
			} else {
				modelname = "product_id" + _para.product_id;
			}
			
			version = 1;
			width = _para.product_width;
			length = _para.product_length;
			
			parent_object = new GameObject();
			parent_object.name=modelname;
			
			loadingAction=LoadingActionEnum.Null;
			if (_pos_rot_list != null) {
				//要求_pos_rot_list的元素个数一定是偶数，每个位置放一个物品，每两个的第一个是位置，第二个是rotation
				if( _pos_rot_list.Count%2==0 && _pos_rot_list.Count!=0){
					loadingObjList=_pos_rot_list;
					loadingAction=LoadingActionEnum.LoadMultiple;
				}
			}
			grand_parent=_grand_parent;
			if(_grand_parent!=null) parent_object.transform.parent=_grand_parent.transform;
			last_used_time = Time.frameCount;

		}
	}

	[Obsolete("使用另外一个构造函数：ModelInfo5(ProductPara _para, GameObject _grand_parent, bool _display = true, bool _isAnimation = false)")]
	public ModelInfo5(string _url, string _modelname, int _version, int _width, int _length, GameObject _grand_parent, bool _display = true, bool _isAnimation = false)
	{
		// Copies the arguments straight into fields. para, loadingAction and last_used_time are
		// left untouched by this constructor.
		url=_url;
		modelname=_modelname;
		version=_version;
		
		width=_width;
		length=_length;
		
		parent_object = new GameObject();
		parent_object.name=_modelname;

		displayWhendownLoaded=_display;
		isAnimation=_isAnimation;
		grand_parent=_grand_parent;
		
		if(_grand_parent!=null) parent_object.transform.parent=_grand_parent.transform;

	}

	//构造一个图片类型model
	public void initPicture(GameObject _grand_parent){
		// With a frame, width and length come from the frame size; otherwise they come from the
		// picture size. No url is set, because pictures are fetched by
		// downloadPictureDirectFromInternet.
		Debuger.Log("pictureId: "+para.picturePara.pictureId);

		modelname = para.picturePara.pictureId;

		PicturePara picture_para = para.picturePara;
		if (picture_para.hasPictureFrame) {
			width = picture_para.frameWidth;
			length = picture_para.frameHeight;
		}
		else {
			width = picture_para.pictureWidth;
			length = picture_para.pictureHeight;
		}

		parent_object = new GameObject();
		parent_object.name=modelname;

		loadingAction = LoadingActionEnum.Null;
		grand_parent=_grand_parent;

		if(_grand_parent!=null) parent_object.transform.parent=_grand_parent.transform;

		last_used_time = Time.frameCount;

	}

	public void setModelObject (GameObject _obj) {
		// Reparents the object under parent_object. If it carries an Animation component,
		// isAnimation is set and a SimpleAction is added.
		model_object=_obj;
		model_object.transform.parent=parent_object.transform;
		Animation _anim=model_object.GetComponent<Animation>();
		if(_anim!=null){
			isAnimation=true;
			model_object.AddComponent<SimpleAction>();
		}
	}
	
	void setModelObject(){
		model_object.transform.parent=parent_object.transform;
		
		Animation _anim=model_object.GetComponent<Animation>();
		if(_anim!=null){
			isAnimation=true;
			model_object.AddComponent<SimpleAction>();
		}
	}

	void setModelObject(string json_str){

	}

	private SimpleAction mSimpleAction;
	public void runAnimation(){

		// Only caches the SimpleAction found on model_object the first time, and only when
		// isAnimation is set. model_object must already exist.
		if (isAnimation) {

			if(mSimpleAction == null){
				mSimpleAction=model_object.GetComponent<SimpleAction>();
			}
		}
	}

	//只实例化，set measure_object is not here!
	public void setMeasureObject(float _width,float _length,GameObject _measure_plane){
		// Clones the plane, parents it under parent_object and sizes it with both values times
		// 0.001. For example, 2000 by 1000 gives an initial size of 2 by 1.
		if(_measure_plane!=null){
			size_object=ModelManager5.cloneGameObject(_width,_length,_measure_plane);
			size_object.transform.parent=parent_object.transform;
			size_object.GetComponent<ResizeRectangle2>().setInitSize(_width*0.001f,_length*0.001f);
			size_object.GetComponent<ResizeRectangle2>().setParentObject(parent_object);
		}
	}
	
	/// <summary>
	/// Same as the overload above, but using this instance's width and length fields.
	/// </summary>
	public void setMeasureObject(GameObject _measure_plane){
		if(_measure_plane!=null){
			Debuger.Log("setActive MeasureObject, width :"+width+" , length: "+length);

			size_object=ModelManager5.cloneGameObject(width,length,_measure_plane);
			size_object.transform.parent=parent_object.transform;
			size_object.GetComponent<ResizeRectangle2>().setInitSize(width*0.001f,length*0.001f);
			size_object.GetComponent<ResizeRectangle2>().setParentObject(parent_object);

		}
	}

	/// <summary>
	/// The parameters hide the width and length fields, and only the existing plane is resized. The
	/// fields themselves stay unchanged.
	/// </summary>
	public void SetMeasureObject(int width, int length) {
		if (size_object != null) {
			size_object.GetComponent<ResizeRectangle2>().setInitSize(width * 0.001f, length * 0.001f);
		}
		else {
			Debuger.LogError("size_obj is null! In ModelInfo5.SetMeasureObject()!!!");
		}
	}
	
	// 清除虚拟物体以及子物体为了清空，它首先要清除当前虚拟物体在所有第三方模块中的引用，同时将创建于构造函数中的所有资源
	public void deleteModelInfo(){
		//delete subobjects
		if(clone_objs!=null){
			// The count is taken once and index 0 is removed on each pass, so the loop empties the
			// list from the front. Object.Destroy is deferred until the end of the frame.
			int _nums=clone_objs.Count;
			for(int i=0;i<_nums;i++){
				GameObject _sub=clone_objs[0];
				clone_objs.Remove(_sub);
				UnityEngine.Object.Destroy(_sub);
			}
		}
		
		if(size_object!=null){
			UnityEngine.Object	.Destroy(size_object);
		}
		
		if(model_object!=null){
			UnityEngine.Object	.Destroy(model_object);
		}
		
		if(parent_object!=null){
			UnityEngine.Object	.Destroy(parent_object);
		}

	}

	public void addModelInfo5IntoFurnitureController5(){
		// Registers this instance only when a FurnitureController5 instance exists; otherwise the
		// call does nothing.
		if(FurnitureController5.instance != null) FurnitureController5.instance.setModelInfo5(this);
		
	}
	
	// 开始执行下载动作的顶层接口函数，在这个函数内部，我们需要执行当前的模型下载操作，用于下载的url应该已经获取
	public void startLoadingModelInfo(){
		// The state is switched to Downloading before the hand-off, so a second call made before
		// the coroutine runs is turned away by this guard.
		if (downloadState == DownloadState.Notstart||downloadState == DownloadState.DownloadWithError)  {
			downloadState=DownloadState.Downloading;
			ModelManager5.staticStartModelInfoLoading(this);
		}
		else{
			Debuger.Log("not work inside startLoadingModelInfo!!!");
		}
	}
	
	/// <summary>
	/// Creates the virtual content.
	/// </summary>
	/// <param name="_cube">_cube is model peer4</param>
	public void createVirtualContent(GameObject _cube){
		// Builds the model from a given cube instead of a download. The cube is registered,
		// cloned, tagged, parented and marked Downloaded, then hidden like a finished download.
		addModelInfo5IntoFurnitureController5();
		model_object= StaticFunctionList.cloneModel(_cube);
		model_object.tag=StaticFunctionList.ar_object_tag;
		model_object.transform.parent=parent_object.transform;
		downloadState= ModelInfo5.DownloadState.Downloaded;
		error_info=null;
		// rate is computed after parenting, so it cancels the parent chain's scale. Take a parent
		// scale of 2 and product_width 0.5: rate is 0.5 and localScale.x becomes 2.5, so the world
		// width is 5, which is the product size times 10 at any parent scale.
		float rate=model_object.transform.localScale.x/model_object.transform.lossyScale.x;
		model_object.transform.localScale = new Vector3(para.product_width*rate*10, para.product_height*rate*10, para.product_length*rate*10);
		// The world offset is half the world height. For a unit cube centred on its pivot, this
		// puts the bottom face on the parent's origin.
		model_object.transform.localPosition = new Vector3(0,para.product_height*rate*0.5f*10,0);
		
		model_object.SetActive(true);
		// size_object is used without a null check here, so setMeasureObject must run before this
		// point.
		size_object.SetActive(false);
		parent_object.SetActive(false);
		
		if(grand_parent!=null) parent_object.transform.parent=grand_parent.transform;
		
		//要为当前的模型添加可以的控制脚本，用于控制模型显示，同时绑定自身的方法到实体模型上，此种方法为确定有引用关系
		SubInstanceInfo subinfo=parent_object.AddComponent<SubInstanceInfo>();
		subinfo.bindWithModelInfo(this);
		
	}
	
	public void stopDownload(){
		
	}

	//这个函数不会暴露给三方程序，所以不需要执行多个线程的问题，threadsafe的问题就不需要考虑了
	//并且，当前的资源，应该放置在一个临时的文件夹这样的环境下，这样避免干扰，当完成所有的下载或者清楚所有的临时资源的情况下，程序关闭是不会导致完整性
	//的问题的
	//最开始的所有网络下载的操作都是线程安全的，并且异步执行，这里不需要考虑多线程问题
	public IEnumerator downloadBundleDirectFromInternet(){	
		// Has three branches. A missing unique name ends with NullModelName. A name already owned
		// by another instance waits for it and clones its model. Otherwise this instance claims
		// the name and downloads the bundle itself.
		downloadState=DownloadState.Downloading;
		if(para.uniquemodelname==null)
		{
			Debuger.Log("Product:"+para.product_name+" unique model name is null!");	
			downloadState=DownloadState.NullModelName;
			yield return null;
		}
		else if(ModelManager5.instance.model_name_modelinfo_dict.ContainsKey(para.uniquemodelname) && ModelManager5.instance.model_name_modelinfo_dict[para.uniquemodelname]!=this){
			
			// Another instance owns this bundle name, so this one waits for it instead of
			// downloading the same bundle again.
			Debuger.Log("ModelManager5.instance.model_name_modelinfo_dict.ContainsKey(para.uniquemodelname)");
			
			ModelInfo5 _info=ModelManager5.instance.model_name_modelinfo_dict[para.uniquemodelname];

			// While the owner is unfinished, it is restarted whenever it has failed or has not
			// started.
			while(_info.downloadState == DownloadState.Downloading 
			      || _info.downloadState == DownloadState.DownloadWithError
			      || _info.downloadState == DownloadState.Notstart){
				
				if(_info.downloadState == DownloadState.DownloadWithError 
				   || _info.downloadState == DownloadState.Notstart){
					Debuger.Log("start load model again!");
					_info.startLoadingModelInfo();
				}
				
				www=_info.www;
				yield return null;
			}
			
			// Waits one frame at a time until the owner holds a model or reports an error.
			while(_info.model_object==null && _info.downloadState!=DownloadState.DownloadWithError){
				Debuger.Log("_info.model_object is null in ModelInfo5.downloadBundleDirectFromInternet.");
				yield return new WaitForEndOfFrame();
			}
			
			if(_info.downloadState == DownloadState.DownloadWithError) {
				downloadState= ModelInfo5.DownloadState.DownloadWithError;
			}
			
			else{
				// The shared model is cloned, so each instance owns its own copy under its own
				// parent_object.
				model_object= StaticFunctionList.cloneModel(_info.model_object);
				model_object.tag=StaticFunctionList.ar_object_tag;
				model_object.transform.parent=parent_object.transform;
				downloadState= ModelInfo5.DownloadState.Downloaded;
				error_info=null;
				
				model_object.SetActive(true);
				size_object.SetActive(false);
				parent_object.SetActive(false);
				
				if(grand_parent!=null) parent_object.transform.parent=grand_parent.transform;
				//要为当前的模型添加可以的控制脚本，用于控制模型显示，同时绑定自身的方法到实体模型上，此种方法为确定有引用关系
				SubInstanceInfo _sinfo=parent_object.AddComponent<SubInstanceInfo>();
				_sinfo.bindWithModelInfo(this);
			}
			
		}
		else{
			// Claims the name before the request starts, so instances created later with the same
			// name take the waiting branch above.
			ModelManager5.instance.model_name_modelinfo_dict[para.uniquemodelname]=this;
			Debuger.Log("inside thread downloadBundleDirectFromInternet");
			downloadState=DownloadState.Downloading;

			// The cache key is the url with version, which the newer constructors fix at 1.
			www=WWW.LoadFromCacheOrDownload(url,version);
			//loadforcache 因为模型保存在tmep里面，优先通过cache中加载

			//绑定所有当前模型下挂载的实体对象
			addModelInfo5IntoFurnitureController5();

			Debuger.Log("yield return www");
			yield return www;
			
			Debuger.Log("finsih download bundle with bundle name "+modelname+" , url:"+url);
			if (!www.isDone) {
				Debuger.Log("bundle download not finised in ModelInfo5.downloadBundleDirectFromInternet() !!!");
			}
			
			// On error, www is cleared and the state becomes DownloadWithError, which lets
			// startLoadingModelInfo try again.
			if(www.error!=null){
				Debuger.Log("DownloadError is "+ www.error);
				error_info=www.error;
				downloadState=DownloadState.DownloadWithError;
				www=null; //清空此处
				
			}
			else{
				//加载model object
				AssetBundle mAssetBundle = www.assetBundle;
				
				Debuger.Log("load model name : "+modelname);
				// The bundle must contain a GameObject asset named exactly modelname; otherwise
				// request.asset is null and the download counts as failed.
				AssetBundleRequest request =mAssetBundle.LoadAssetAsync(modelname,typeof(GameObject));

				yield return request;
				if (request.asset == null) {
					error_info="Can not find the specific model";
					downloadState = DownloadState.DownloadWithError;

					www=null;
				}
				else {

					model_object=StaticFunctionList.cloneModel(request.asset as GameObject);

					// Any child light, named with either capitalisation, is switched off so the
					// model does not light the scene.
					Transform temp = model_object.transform.FindChild("Directional light");

					if (temp != null) {
						temp.gameObject.SetActive(false);
					}
					else {
						temp = model_object.transform.FindChild("Directional Light");
						if (temp != null) {
							temp.gameObject.SetActive(false);
						}
					}
										
					model_object.tag=StaticFunctionList.ar_object_tag;
					Debuger.Log("set tag for model_object in modelinfo.downloadBundleDirectFromInternet!");

					model_object.transform.parent=parent_object.transform;
					downloadState= ModelInfo5.DownloadState.Downloaded;
					error_info=null;

					model_object.SetActive(true);

					//检查是否有bundbox，并按照向量交换长宽
					BoxCollider _box = model_object.GetComponent<BoxCollider>();
					if (_box != null) {
						Vector3 _vec = _box.size;
						Debuger.LogError ("_box.size :" + _box.size.ToString());
						// Swaps the measure plane when the model's footprint and the product size
						// disagree in orientation. For example, width 2000 and length 1000 against
						// a box of x 0.5 and z 1.2 give true versus false, so the plane is set to
						// 1 by 2 instead of 2 by 1.
						if ((this.width > this.length) != (_vec.x > _vec.z)) {

							if (size_object != null) {
								ResizeRectangle2 _size = size_object.GetComponent<ResizeRectangle2>();
								if (_size != null) {
									_size.setInitSize(this.length*0.001f, this.width*0.001f);//！！!!需要将前面读出的数值与最后交换		
									Debuger.LogError("转向设置长宽");
								}
							}
						}
					}
					
					size_object.SetActive(false);
					parent_object.SetActive(false);
					
					if(grand_parent!=null) parent_object.transform.parent=grand_parent.transform;

					//destroy bundle
					mAssetBundle.Unload(false);
					www.Dispose();
					www=null;

					//要为当前的模型添加可以的控制脚本，用于控制模型显示，同时绑定自身的方法到实体模型上，此种方法为确定有引用关系
					SubInstanceInfo _sinfo=parent_object.AddComponent<SubInstanceInfo>();
					_sinfo.bindWithModelInfo(this);
				}
			}
		}
		
	}

	public void startLoadingPicture(){
		// The coroutine sets the state to Downloading itself, so this method only checks that
		// loading has not started or has failed.
		if (downloadState == DownloadState.Notstart||downloadState == DownloadState.DownloadWithError)  {
			ModelManager5.staticStartModelInfoLoading(this);
		}
	}

	public IEnumerator downloadPictureDirectFromInternet(){
		Debuger.Log("inside thread downloadPictureDirectFromInternet");
		downloadState=DownloadState.Downloading;

		PicturePara picture_para = para.picturePara;
		string picture_url;
		// A null, empty or whitespace-only picture url falls back to the icon url.
		if (picture_para.pictureUrl == null || picture_para.pictureUrl.Trim() == string.Empty) {
			picture_url = picture_para.pictureIcon;
		}
		else{
			picture_url = picture_para.pictureUrl;
		}

		if (picture_para.hasPictureFrame) {
			model_object= StaticFunctionList.createPictureWithFrame(picture_para.frameWidth, picture_para.frameHeight, picture_para.pictureFrameUrl, picture_para.pictureWidth, picture_para.pictureHeight, picture_url);

		}
		else {
			model_object= StaticFunctionList.createPictureWithoutFrame(picture_para.pictureWidth, picture_para.pictureHeight, picture_url);
		}


		addModelInfo5IntoFurnitureController5();

		Debuger.Log("load picture : "+picture_para.pictureName);
		
		model_object.tag=StaticFunctionList.ar_object_tag;
		Debuger.Log("set tag for model_object in modelinfo.downloadBundleDirectFromInternet!");

		model_object.transform.parent=parent_object.transform;
		error_info=null;

		model_object.SetActive(true);

		size_object.SetActive(false);
		parent_object.SetActive(false);
		
		if(grand_parent!=null) parent_object.transform.parent=grand_parent.transform;
		
		//要为当前的模型添加可以的控制脚本，用于控制模型显示，同时绑定自身的方法到实体模型上，此种方法为确定有引用关系
		SubInstanceInfo _sinfo=parent_object.AddComponent<SubInstanceInfo>();
		_sinfo.bindWithModelInfo(this);
		// Downloaded is set only after the model is parented and bound, so anything polling the
		// state finds a complete object.
		downloadState= ModelInfo5.DownloadState.Downloaded;

		yield return null;
	}

	//将模型设置为隐藏或者显示状态
	public void setActive(bool isActive){
		// The wish is stored in displayWhendownLoaded. The parent and model are toggled only once
		// a model exists, and the measure plane is always hidden. mDisplayState becomes
		// DisplayFurniture or Hide.
		Debuger.Log("ModelInfo setActive:"+isActive);
		displayWhendownLoaded=isActive;
		if(model_object!=null){
			parent_object.SetActive(isActive);
			
			model_object.SetActive(isActive);
			size_object.SetActive(false);
		}
		
		if(!isActive){

			size_object.SetActive(false);
		}
		if(isActive){
			mDisplayState=DisplayState.DisplayFurniture;
		}else{
			
			mDisplayState=DisplayState.Hide;
		}
	}

	public void setFurnitureActive(bool isActive){
		// Before a model exists, this only clears displayWhendownLoaded. In both cases the measure
		// plane is hidden, and size_object must not be null.
		if(model_object!=null){
			model_object.SetActive(isActive);
		}
		else{
			displayWhendownLoaded=false;
			
		}

		size_object.SetActive(false);

	}
	
	IEnumerator LoadJson(AssetBundle _mAssetBundle,string _json_file_name){
		
		// isAnimation follows whether the bundle contains an asset named modelname plus "json".
		// The text that is loaded comes from _json_file_name.
		isAnimation = _mAssetBundle.Contains(modelname+"json");
		if (isAnimation) {
			
			string json_content= _mAssetBundle.LoadAsset<TextAsset>(_json_file_name).text;
			yield return new WaitForEndOfFrame();

		}
	}

	public void showMeasureResult(bool _isChangeMeasureState = true){
		Debuger.Log("ModelInfo5.showMeasureResult");
		// Either toggles between measure and furniture display or resets the display state through
		// the parent's SubInstanceInfo. Nothing happens when that component is missing.
		SubInstanceInfo _sinfo = parent_object.GetComponent<SubInstanceInfo>();
		if(_sinfo != null){
			if(_isChangeMeasureState){
				_sinfo.changeDisplayMeasureOrFurniture();
			}
			else{
				_sinfo.resetDisplayState();
			}
		}
	}


	public void addCloneObject(GameObject _obj){
		if(clone_objs==null){
			clone_objs=new List<GameObject>();
		}
		clone_objs.Add(_obj);
	}
	
	public void removeCloneObjects(){
		if(clone_objs==null){
			return;
		}
		// Uses the same front-removal loop as deleteModelInfo, but keeps the model, measure plane
		// and parent.
		int _nums=clone_objs.Count;
		if(_nums==0) return;
		else{
			for(int i=0;i<_nums;i++){
				GameObject _sub=clone_objs[0];
				clone_objs.Remove(_sub);
				UnityEngine.Object.Destroy(_sub);
			}
		}
	}

	public void removeCloneObject(GameObject _obj){
		if(clone_objs!=null){
			// The object is destroyed even when it was not in the list; nothing happens when the
			// list was never created.
			clone_objs.Remove(_obj);
			UnityEngine.Object.Destroy(_obj);
		}
	}

	
	public void createFurniture(){
		Debuger.Log("createFurnitureFromModelInfo");
		GameObject _obj =new GameObject();
		// The name is modelname plus the frame number, such as "sofa120". Two furnitures made in
		// the same frame therefore share a name.
		_obj.name=modelname+Time.frameCount;
		
		SubInstanceInfo _subInfo= _obj.AddComponent<SubInstanceInfo>();
		_subInfo.addModelInfo(this,_obj);
		
		addCloneObject(_obj);
		
	}

	public void createFurniture(Vector3 _pos,Vector3 _rotation){
		Debuger.Log("createFurnitureFromModelInfo(vec3,vec3)!!!");
		GameObject _obj =new GameObject();
		_obj.name=modelname+Time.frameCount;
		
		SubInstanceInfo _subInfo= _obj.AddComponent<SubInstanceInfo>();
		
		// Same as createFurniture(), but passes a position and rotation to
		// SubInstanceInfo.addModelInfo.
		_subInfo.addModelInfo(this,_obj,_pos,_rotation);
		
		addCloneObject(_obj);
		
	}
	
	public void createFurnitures(){
		if(loadingObjList!=null){
			
			int _nums=loadingObjList.Count;
			
			// Re-checks the pairing rule from the constructor, then creates one furniture per
			// position/rotation pair.
			if(_nums>0 && _nums%2==0){
				for(int i=0 ; i < _nums ; i+=2){
					createFurniture(loadingObjList[i], loadingObjList[i+1]);
				}
			}
		}		
	}

}
