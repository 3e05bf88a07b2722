/*
 * Highlights one of three size buttons at a time by changing only each button's normal color.
 * Enabling the panel resets all three to white. SetSelectedButton grays the chosen button and
 * returns the previously chosen one to white.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 输入尺寸界面的逻辑
/// </summary>
namespace Galbevel.UI
{
	public class InputBoxSizeUI : MonoBehaviour
	{

		[SerializeField]
		private Button	m_pLongButton; 

		[SerializeField]
		private Button	m_pWidthButton; 

		[SerializeField]
		private Button	m_pHeightButton; 
           

		[SerializeField]
		private Color	m_pWhite; 

		[SerializeField]
		private Color	m_pGray; 

		private Button	m_pCurrentSelectedButton; 


		/// <summary>
		/// 初始化
		/// </summary>
		void OnEnable()
		{
			SetButtonNormalColor(m_pLongButton,m_pWhite);
			SetButtonNormalColor(m_pWidthButton,m_pWhite);
			SetButtonNormalColor(m_pHeightButton,m_pWhite);
		}


		/// <summary>
		/// 设置按钮的颜色
		/// </summary>
		/// <param name="_b">_color.</param>
		private void SetButtonNormalColor(Button _b,Color _color)
		{
			// ColorBlock is a struct, so a copy is edited and assigned back; setting
			// _b.colors.normalColor directly would not compile.
			ColorBlock cb = _b.colors;
			cb.normalColor = _color;
			_b.colors = cb;
		}

		/// <summary>
		/// 选中了一个按钮
		/// </summary>
		/// <param name="_b">button.</param>
		private void SelectedButton(Button _b)
		{	
			SetButtonNormalColor(_b,m_pGray);
		}

		/// <summary>
		/// 未选中button
		/// </summary>
		/// <param name="_b">button.</param>
		private void UnselectedButton(Button _b)
		{
			SetButtonNormalColor(_b,m_pWhite);
		}

		/// <summary>
		/// 设置当前选中的button
		/// </summary>
		/// <param name="_b">button.</param>
		public void SetSelectedButton(Button _b)
		{
			// Passing the current button again changes nothing. Passing null whitens the current
			// button and leaves none selected.
			if(_b == m_pCurrentSelectedButton)
				return;

			if(m_pCurrentSelectedButton != null)
				UnselectedButton(m_pCurrentSelectedButton);
			
			m_pCurrentSelectedButton = _b;

			if(m_pCurrentSelectedButton != null)
				SelectedButton(m_pCurrentSelectedButton);
		}
	}
}
