/*
 * Keeps a name-indexed registry of UI GameObjects from ui_list and plays their DOTweenAnimation
 * components forward or backward on request. The lookup table is filled in Start, so the play
 * methods only find names after Start has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelteVio;
using DG.Tweening;

public class UIManagement : MonoBehaviour
{
    public static UIManagement instance;
    public List<GameObject> ui_list;

    private Dictionary<string, GameObject> ui_dict = new Dictionary<string, GameObject>();
    private int length;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        length = ui_list.Count;
        for (int i = 0; i < length; i++)
        {
            // Keys are GameObject names; two entries with the same name make Dictionary.Add throw
            // ArgumentException.
            ui_dict.Add(ui_list[i].name, ui_list[i]);
        }
    }

    public void playForward(string _name)
    {
        // The name must be one registered in Start, or the indexer throws KeyNotFoundException;
        // the object must carry a DOTweenAnimation.
        ui_dict[_name].GetComponent<DOTweenAnimation>().DOPlayForward();
    }

    public void playForwardByID(string _name, string _id)
    {
        if (ui_dict[_name] != null)
        {
            // The object is activated before the tween with the given id plays, so an inactive
            // panel becomes visible as it animates.
            ui_dict[_name].SetActive(true);
            ui_dict[_name].GetComponent<DOTweenAnimation>().DOPlayForward(_id);
        }

    }

    public void playBackwardByID(string _name, string _id)
    {
        ui_dict[_name].GetComponent<DOTweenAnimation>().DOPlayBackwards(_id);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
