/*
 * Runs a two-page first-use guide: Start shows page one, its confirm button swaps to page two, and
 * the second confirm hides both pages and destroys "UserGuideUI" through GalbevelUIManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Galbevel.Data;
using PelteVio;

namespace Galbevel.UI
{
    public class UserGuideUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_pFirstPageGuide;

        [SerializeField]
        private GameObject m_pSecondPageGuide;

        [SerializeField]
        private Button m_pFirstConfirmButton;

        [SerializeField]
        private Button m_pSecondeConfirmButton;

        void Start()
        {
            // Start forces page one whatever the saved active states are.
            m_pFirstPageGuide.SetActive(true);
            m_pSecondPageGuide.SetActive(false);
            m_pFirstConfirmButton.onClick.AddListener(OnClickFirstConfirm);
            m_pSecondeConfirmButton.onClick.AddListener(OnClickSecondConfirm);
        }

        private void OnClickFirstConfirm()
        {
            m_pFirstPageGuide.SetActive(false);
            m_pSecondPageGuide.SetActive(true);
        }

        private void OnClickSecondConfirm()
        {
            m_pFirstPageGuide.SetActive(false);
            // Both pages are hidden before the destroy request.
            m_pSecondPageGuide.SetActive(false);
            GalbevelUIManager.Instance.DestoryUI("UserGuideUI");
        }
    }
}
