/*
 * Asks the server whether a newer app version exists, then shows either the update dialog or the
 * main menu scroller. CheckUpdateVersion posts the current version code with type "1" and branches
 * on the response code. "1001" saves the version and shows the menu. "1002" parses UpdateData and
 * decides, through CheckAppVersion and the stored app version, whether to prompt. "1000" leads to
 * no further action. The PlayerPrefs keys CurrentAppVersion and CurrentNoticeVersion keep state
 * between launches, and parse errors fall back to the menu.
 */
using System.Collections;
using UnityEngine;
using LitJson;
using Galbevel.Data;
using Galbevel.UI;
using PelteVio;

namespace Galbevel.Manager {
    public class APIConnection : MonoBehaviour {

        public static APIConnection instance;

        /// <summary>
        /// Cleared at the start of each check and set only when no response arrives.
        /// </summary>
        public bool m_bIsNotConnectInternet; // 是否未连接网络

        public void Awake() {
            instance = this;
        }

        // 检查应用更新
        public IEnumerator CheckUpdateVersion() {
            m_bIsNotConnectInternet = false;
            string url = StaticFunctionList.GetAppUpdateUrl();
            Debuger.Log("GetAppUpdateUrl: " + url);

            var request = new BestHTTP.HTTPRequest(new System.Uri(url), BestHTTP.HTTPMethods.Post);
            request.AddField("version_number", StaticFunctionList.VersionCode);
            request.AddField("type", "1");
            request.Send();
            yield return StartCoroutine(request);

            // A missing response shows neither the menu nor the dialog; only the flag is set.
            if (request.Response == null) {
                Debuger.LogError("Check Update,but no result! ");
                m_bIsNotConnectInternet = true;
            } else {
                string result = request.Response.DataAsText;
                Debuger.Log("URL: " + url + " , Result: " + result);
                if (result != null) {
                    try {
                        PreUIData predata = JsonMapper.ToObject<PreUIData>(result);
                        // Code "1000" leaves the screen as it is.
                        if (predata.code.Equals("1000")) {
                        } else if (predata.code.Equals("1001")) {
                            PlayerPrefs.SetString("CurrentAppVersion", StaticFunctionList.VersionCode);
                            ShowMainMenuScroller();
                        } else if (predata.code.Equals("1002")) {
                            UpdateData updateData = JsonMapper.ToObject<UpdateData>(result);
                            bool noticeUpdate = CheckAppVersion(updateData);

                            // 应用版本变化时也提示更新
                            if (PlayerPrefs.HasKey("CurrentAppVersion")) {
                                // Example: a stored "1.2" while running "1.3" saves "1.3" and
                                // prompts even when CheckAppVersion returned false. A missing key
                                // is saved and also prompts.
                                if (!PlayerPrefs.GetString("CurrentAppVersion").Equals(StaticFunctionList.VersionCode)) {
                                    PlayerPrefs.SetString("CurrentAppVersion", StaticFunctionList.VersionCode);
                                    noticeUpdate = true;
                                }
                            } else {
                                PlayerPrefs.SetString("CurrentAppVersion", StaticFunctionList.VersionCode);
                                noticeUpdate = true;
                            }

                            if (noticeUpdate) {
                                GameObject dialogObj = GalbevelUIManager.Instance.LoadUI("update_dialog_UI", UIManager.Instance.m_pVerticalCanvas.transform);
                                if (dialogObj != null) {
                                    dialogObj.SetActive(true);
                                    UpdateUI updateUI = dialogObj.GetComponent<UpdateUI>();
                                    if (updateUI != null) {
                                        updateUI.SetData(updateData);
                                    }
                                }
                            } else {
                                ShowMainMenuScroller();
                            }
                        }
                    } catch (System.Exception e) {
                        // Any exception lands here, including a version string that float.Parse
                        // rejects in CheckAppVersion, and the menu is shown instead.
                        Debuger.LogError(e.ToString());
                        Debuger.LogError("Result: " + result);
                        ShowMainMenuScroller();
                    }
                } else {
                    Debuger.LogError("Check Update,but no result! ");
                    ShowMainMenuScroller();
                }
            }
            yield return null;
        }

        // 加载主菜单滚动视图
        private void ShowMainMenuScroller() {
            if (GalbevelUIManager.Instance != null && MainUI.instance.Main_menu_UI != null) {
                GameObject menuObj = GalbevelUIManager.Instance.LoadUI("MainMenuScrollerView", MainUI.instance.Main_menu_UI.transform);
                // Made the first sibling, so later siblings under Main_menu_UI draw over it.
                menuObj.transform.SetAsFirstSibling();
            }
        }

        // 返回是否需要提示更新
        private bool CheckAppVersion(UpdateData _updateData) {
            // These statics are set on every call, before any version comparison.
            AboutUsUI.m_bHaveNewUpdateVersion = true;
            AboutUsUI.m_sNewVersionId = _updateData.data.version_number;
            AboutUsUI.m_sUpdateUrl = _updateData.data.url;

            if (UpdateUI.IsForceUpdate(StaticFunctionList.VersionCode, _updateData.data.version_number)) {
                return true;
            }

            if (PlayerPrefs.HasKey("CurrentNoticeVersion")) {
                // Example: stored notice 1.2, running 1.3, server 1.4. The notice version is
                // raised to 1.3 and saved, and 1.3 < 1.4 returns true. With server 1.3 it returns
                // false.
                float noticeVersion = float.Parse(PlayerPrefs.GetString("CurrentNoticeVersion"));
                float currentVersion = float.Parse(StaticFunctionList.VersionCode);
                if (noticeVersion < currentVersion) {
                    PlayerPrefs.SetString("CurrentNoticeVersion", StaticFunctionList.VersionCode);
                    noticeVersion = currentVersion;
                }
                float newVersion = float.Parse(_updateData.data.version_number);
                return noticeVersion < newVersion;
            }

            // With no stored notice version, the current one is saved and the user is prompted.
            PlayerPrefs.SetString("CurrentNoticeVersion", StaticFunctionList.VersionCode);
            return true;
        }
    }
}
