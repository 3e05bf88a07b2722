/*
 * Plays per-submodel open and close clips on this object's Animation, with submodel and clip names
 * read from JSON. Each submodel keeps an open flag that flips on every play, so repeated runAction
 * calls alternate open and close, and the reset methods close only the open ones.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mutiple action structure 
/// 将模型分为多个子模型，多个动画
/// </summary>

public class MutipleAction : MonoBehaviour {

	private ModelInfo5  model;

	private Animation anima;
	private string  modelname ;
	private bool isAnimationMode ;

	//save action  name（开关） + isopen
	private Dictionary<string,SubActionInfo> subActionInfos = new Dictionary<string, SubActionInfo> ();

	void Start () {

	}
	
	void  Update () {
	
	}

	///解析json
	public void  ResolveJson ( string jsonstr)
	{
		Debuger.Log("Loading!!!");
		// Expects modelname and a submodels array whose items have submodelname, openaction and
		// closeaction; each submodel starts closed. A repeated submodelname throws on Add, as does
		// parsing the same JSON twice.
		LitJson.JsonData jsondata = LitJson.JsonMapper.ToObject (jsonstr); 
		modelname = (string)jsondata["modelname"];
		LitJson.JsonData items = jsondata["submodels"];
		for(int i=0;i<items.Count;i++){

			SubActionInfo  subActionInfo = new SubActionInfo ((string)items[i]["openaction"],(string)items[i]["closeaction"],false);
			
			subActionInfos.Add((string)items[i]["submodelname"],subActionInfo);

		}
		
	}
	
	
	/// <summary>
	/// Runs the action.
	/// </summary>
	/// <param name="_modelname">Modelname.</param>
	public void  runAction (string _modelname )
	{	
		///执行
		if(anima == null){
			anima = gameObject.GetComponent<Animation>();
		}

		// getActionName flips the state first, so the first call plays the open clip and the next
		// the close clip; an unknown name throws.
		anima.Play(subActionInfos[_modelname].getActionName());
	}

	/// <summary>
	/// Resets the model action.
	/// </summary>
	/// <param name="_modelname">Modelname.</param>
	public void resetModelAction( string _modelname)
	{
		//重置动画
		if(anima == null){
			anima = gameObject.GetComponent<Animation>();
		}
		//是否打开的动画，如果是，则切换
		if(subActionInfos[_modelname].getActionState()){
			// Playing through getActionName flips the flag back to closed and plays the close
			// clip.
			anima.Play(subActionInfos[_modelname].getActionName());
		}
	}

	public void  resetModelAction(){
		//重置动画
		foreach (string _name in subActionInfos.Keys) {
			resetModelAction(_name);
		}


	}

	/// <summary>
	/// Turns off the parent's collider and turns on the collider of each child named after a
	/// submodel, so hits land on the submodels instead of the parent.
	/// </summary>
	public void  EnterAnimation (GameObject go){
		//取消父物体点击事件
		go.GetComponent<BoxCollider>().enabled = false;
		//添加子物体触发器
		foreach (string _modelname in subActionInfos.Keys) {
			go.transform.FindChild(_modelname).GetComponent<BoxCollider>().enabled = true;
		}
	}


	public void setAnimationMode (bool _isAnimation){
		isAnimationMode = _isAnimation;
		// The object's own collider is on only outside animation mode, and the submodels'
		// colliders the opposite way.
		GetComponent<BoxCollider>().enabled =  !isAnimationMode;

		foreach (string modelname in subActionInfos.Keys) {
			gameObject.transform.FindChild(modelname).tag  = StaticFunctionList.submodelanimation;
			gameObject.transform.FindChild(modelname).GetComponent<BoxCollider>().enabled = isAnimationMode;
			

		}
	}
}


class  SubActionInfo
{
	private string openActionName = "";
	private string closeActionName = "";

	private bool isOpen = false;


	public SubActionInfo (string _open_name,string _close_name,bool _is_open = false)
	{
		closeActionName = _close_name;
		openActionName = _open_name;
		isOpen = _is_open;
	}

	/// <summary>
	/// Gets the name of the action. and change action
	/// </summary>
	/// <returns>The action name.</returns>
	public string getActionName()
	{
		// Each call toggles before choosing: false becomes true and returns the open name, true
		// becomes false and returns the close name.
		isOpen = !isOpen;
		if(isOpen){
			return openActionName;
		}
		return closeActionName;
	}
	//get action state
	public bool getActionState()
	{
		return isOpen;
	}

}
