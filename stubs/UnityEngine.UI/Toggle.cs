// Stand-in for UnityEngine.UI.Toggle and ToggleGroup: a new isOn fires onValueChanged, a click
// flips it, and a group keeps at most one toggle on (exactly one unless it allows switching off).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;
		[NonSerialized] ToggleGroup registeredGroup;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn { get => m_IsOn; set => Set(value, true); }

		public void SetIsOnWithoutNotify(bool value) => Set(value, false);

		/// <summary>The group this toggle belongs to; joining while on turns the others off.</summary>
		public ToggleGroup group
		{
			set
			{
				m_Group = value;
				SetToggleGroup(value, true);
			}
		}

		void SetToggleGroup(ToggleGroup newGroup, bool notify)
		{
			if (registeredGroup != null) registeredGroup.UnregisterToggle(this);
			registeredGroup = null;
			if (newGroup == null || !IsActive()) return;
			newGroup.RegisterToggle(this);
			registeredGroup = newGroup;
			if (notify && m_IsOn) newGroup.NotifyToggleOn(this);
		}

		void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
			{
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this, sendCallback);
				}
			}
			if (sendCallback) onValueChanged.Invoke(m_IsOn);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetToggleGroup(m_Group, false);
		}

		protected override void OnDisable()
		{
			SetToggleGroup(null, false);
			base.OnDisable();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] bool m_AllowSwitchOff;
		[NonSerialized] readonly List<Toggle> toggles = new List<Toggle>();

		public bool allowSwitchOff => m_AllowSwitchOff;

		public void RegisterToggle(Toggle toggle)
		{
			if (!toggles.Contains(toggle)) toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle) => toggles.Remove(toggle);

		/// <summary>Turns every other toggle of the group off.</summary>
		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			foreach (var t in toggles.ToList())
			{
				if (t == toggle) continue;
				if (sendCallback) t.isOn = false;
				else t.SetIsOnWithoutNotify(false);
			}
		}

		public bool AnyTogglesOn() => toggles.Any(t => t.isOn);
	}
}
