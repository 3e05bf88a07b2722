/*
 * Controls a room-classification panel with seven room buttons. Each button owns one background
 * panel, and the panels are paired with the buttons by the order of the fields. A click hides that
 * button's panel when it is showing. Otherwise it shows that panel and hides the other six. init
 * sets all seven panels to one state at once: Start and OnDisable hide them, and
 * AreaClassifyBtnClick calls init(true) to show them all. The static instance is assigned in Start
 * and is null until then. The back and search buttons pass control to UIManager and MainUI.
 */
using UnityEngine;
using UnityEngine.UI;
public class AreaClassifyUI : MonoBehaviour
{
    /// <summary>
    /// Other classes reach this panel through this field, for example to call init.
    /// </summary>
    public static AreaClassifyUI instance;

    public Button Livingroom_btn;//客厅

    public Button kitchenroom_btn;//厨房

    public Button bedroom_btn;//卧室

    public Button childrenroom_btn;//儿童房

    public Button bathroom_btn;//浴厕
  
    public Button diningroom_btn;//餐厅

    public Button bookroom_btn;//书房

    /// <summary>
    /// Background panels, in the same order as the room buttons above. Each one is toggled by the
    /// button in the same position.
    /// </summary>
    public GameObject Ke_classify_bg;

    public GameObject chu_classify_bg;

    public GameObject wo_classify_bg;

    public GameObject child_classify_bg;

    public GameObject yu_classify_bg;

    public GameObject can_classify_bg;

    public GameObject bookroom_classify_bg;


    public Button bacBtn;//返回按钮
    public Button searchbtn;//搜索按钮

    /// <summary>
    /// Hiding every panel when this UI is disabled means the next time it opens, no room is
    /// expanded.
    /// </summary>
    void OnDisable()
    {
        Debuger.Log("AreaClassifyUI OnDisable!!!");
        init(false);
    }

    void Start()
    {
        // Assigned before the listeners are added, so any handler that runs later can use
        // instance.
        instance = this;
        init(false);
        // Start runs once per component, so each listener is registered once and clicks do not
        // stack duplicate handlers.
        this.OnBtnClick();
    }

    public void init(bool s)
    {
        Ke_classify_bg.SetActive(s);
        chu_classify_bg.SetActive(s);
        wo_classify_bg.SetActive(s);
        child_classify_bg.SetActive(s);
        yu_classify_bg.SetActive(s);
        can_classify_bg.SetActive(s);
        bookroom_classify_bg.SetActive(s);
    }

    public void OnBtnClick()
    {
        this.bacBtn.onClick.AddListener(() =>
        {
            // Sends the classify UI object itself to UIManager to go back one interface.
            UIManager.Instance.getInterfaceBack(MainUI.instance.Area_classify_UI);
        }
        );

        //搜索
        searchbtn.onClick.AddListener(() =>
        {
           MainUI.instance.gotoSearchUI();
        }
        );



        Livingroom_btn.onClick.AddListener(() =>
        {
            // A second click on the same room closes its panel and leaves the other panels as they
            // are.
            if (Ke_classify_bg.activeSelf)
            {
                Ke_classify_bg.SetActive(false);
            }
            else
            {
                // Opening a room panel closes the other six. If init(true) had shown them all, one
                // click here leaves only the living room panel showing.
                Ke_classify_bg.SetActive(true);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(false);
            }
        }
        );

        // The kitchen button uses the same toggle pattern, with chu_classify_bg as its panel.
        kitchenroom_btn.onClick.AddListener(() =>
        {
            if (chu_classify_bg.activeSelf)
            {
                chu_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(true);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(false);
            }
        }
        );

        // The bedroom button uses the same pattern, with wo_classify_bg.
        bedroom_btn.onClick.AddListener(() =>
        {
            if (wo_classify_bg.activeSelf)
            {
                wo_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(true);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(false);
            }
        }
        );

        // The children's room button uses the same pattern, with child_classify_bg.
        childrenroom_btn.onClick.AddListener(() =>
        {
            if (child_classify_bg.activeSelf)
            {
                child_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(true);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(false);
            }
        }
        );

        // The bathroom button uses the same pattern, with yu_classify_bg.
        bathroom_btn.onClick.AddListener(() =>
        {
            if (yu_classify_bg.activeSelf)
            {
                yu_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(true);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(false);
            }
        }
        );

        // The dining room button uses the same pattern, with can_classify_bg.
        diningroom_btn.onClick.AddListener(() =>
        {
            if (can_classify_bg.activeSelf)
            {
                can_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(true);
                bookroom_classify_bg.SetActive(false);
            }
        }
        );

        // The study button uses the same pattern, with bookroom_classify_bg.
        bookroom_btn.onClick.AddListener(() =>
        {
            if (bookroom_classify_bg.activeSelf)
            {
                bookroom_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(true);
            }
        }
        );
    }

}
