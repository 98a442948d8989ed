// Stand-in for UnityEngine.UI.Slider: a value kept within its range; a change fires onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;
		public SliderEvent onValueChanged = new SliderEvent();

		public virtual float value
		{
			get => m_Value;
			set
			{
				float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
				if (m_Value == v) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
