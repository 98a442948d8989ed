// Stand-in for UnityEngine.UI.Dropdown: a list of options and the chosen index; a change fires
// onValueChanged and the caption shows the chosen option's text. The pop-up list is not shown.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField] string m_Text;

			public string text { get => m_Text; set => m_Text = value; }
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] Text m_CaptionText;
		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] int m_Value;
		[SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

		public List<OptionData> options => m_Options;
		public DropdownEvent onValueChanged => m_OnValueChanged;

		/// <summary>The chosen index, kept within the options; a change refreshes the caption and fires onValueChanged.</summary>
		public int value
		{
			get => m_Value;
			set
			{
				if (value == m_Value || m_Options.Count == 0) return;
				m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
				RefreshShownValue();
				m_OnValueChanged.Invoke(m_Value);
			}
		}

		/// <summary>Sets the caption to the chosen option's text.</summary>
		public void RefreshShownValue()
		{
			if (m_CaptionText == null) return;
			OptionData data = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)] : null;
			m_CaptionText.text = data?.text ?? "";
		}
	}
}
