/*
 * Shows an update prompt. SetData fills the notice with the server version and keeps the trimmed
 * download URL. IsForceUpdate then decides whether the cancel button quits the application
 * (forced) or just closes the dialog (optional, which also stores the announced version in
 * PlayerPrefs). Pressing update opens the URL and ends the process, and a null data object closes
 * the dialog at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Galbevel.Data;
using System.Diagnostics;
using PelteVio;

namespace Galbevel.UI
{
    public class UpdateUI : MonoBehaviour
    {
        [SerializeField]
        private Button m_pCancelButton;

        [SerializeField]
        private Button m_pUpdateButton;

        [SerializeField]
        private Text m_pNoticeText;

        [SerializeField]
        private Text m_pCancelButtonText;

        private string m_sUpdateUrl;

        public void Start()
        {
            m_pUpdateButton.onClick.AddListener(OnClickedUpdateUI);
        }

        public void SetData(UpdateData _data)
        {
            if (_data == null)
            {
                QuitCurrentUI();
                return;
            }
            m_pNoticeText.text = string.Format("检测到新版本V {0}，是否立即更新", _data.data.version_number);
            m_sUpdateUrl = _data.data.url.Trim();
            if (IsForceUpdate(StaticFunctionList.VersionCode, _data.data.version_number))
            {
                ForceUpdateFunc();
            }
            else
            {
                SelectedUpdateFunc(_data);
            }
        }

        /// <summary>
        /// Compares only the integer part of version × 10, that is, the first decimal digit. "1.25"
        /// against "1.29" gives 12 and 12, so no force; "1.2" against "1.3" gives 12 and 13, so the
        /// update is forced. Any difference forces, whichever side is higher, and both strings must
        /// parse as floats.
        /// </summary>
        public static bool IsForceUpdate(string _current, string _server)
        {
            Debuger.LogError("Version _current: " + _current + " ,_server: " + _server);
            float _fCurrent = float.Parse(_current);
            float _fServer = float.Parse(_server);
            Debuger.LogError("m_fCurrent: " + _fCurrent + ", m_fServer: " + _fServer);
            float _c = _fCurrent * 10;
            float _s = _fServer * 10;

            int _currentInt = (int)_c;
            int _serverInt = (int)_s;
            Debuger.LogError("a: " + _currentInt + " ,b: " + _serverInt);
            if (_currentInt == _serverInt)
            {
                return false;
            }
            return true;
        }

        private static void TestFunction()
        {
            float _v = 2.3f;
            var _a = _v * 10;
            Debuger.LogError("b:" + _a);
            int _b = (int)_a;
            Debuger.LogError("c: " + _b);
        }

        private void ForceUpdateFunc()
        {
            m_pCancelButtonText.text = "退出";
            // Listeners are cleared before adding so repeated SetData calls do not stack handlers.
            m_pCancelButton.onClick.RemoveAllListeners();
            m_pCancelButton.onClick.AddListener(QuitApplication);
        }

        private void SelectedUpdateFunc(UpdateData _data)
        {
            m_pCancelButtonText.text = "取消";
            // Only the optional path records the announced version.
            PlayerPrefs.SetString("CurrentNoticeVersion", _data.data.version_number);
            m_pCancelButton.onClick.RemoveAllListeners();
            m_pCancelButton.onClick.AddListener(QuitCurrentUI);
        }

        private void QuitCurrentUI()
        {
            if (GalbevelUIManager.Instance != null && MainUI.instance.Main_menu_UI != null)
            {
                // The main menu is reloaded only when the manager and its parent exist; the dialog
                // is then hidden and destroyed either way.
                GalbevelUIManager.Instance.LoadUI("MainMenuScrollerView", MainUI.instance.Main_menu_UI.transform);
            }
           gameObject.SetActive(false);
            GalbevelUIManager.Instance.DestoryUI("update_dialog_UI");
        }

        private void OnClickedUpdateUI()
        {
            // The URL is opened first, then the process is killed.
            Application.OpenURL(m_sUpdateUrl);
            Process.GetCurrentProcess().Kill();
        }

        private void QuitApplication()
        {
            Application.Quit();
        }
    }
}
