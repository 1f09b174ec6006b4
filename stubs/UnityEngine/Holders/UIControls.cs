// Stand-in of Unity's UI controls (Button, Slider, Scrollbar, Toggle, InputField) and UnityEvent, for running the scripts off-engine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action call) => listeners.Add(call);
		public void RemoveListener(Action call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke() { foreach (Action l in listeners.ToArray()) l(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<Action<T0>> listeners = new List<Action<T0>>();
		public void AddListener(Action<T0> call) => listeners.Add(call);
		public void RemoveListener(Action<T0> call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke(T0 arg0) { foreach (Action<T0> l in listeners.ToArray()) l(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick { get; set; } = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		[SerializeField] bool m_IsOn;
		public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		public float minValue;
		public float maxValue = 1f;
		public bool wholeNumbers;
		[SerializeField] float m_Value;
		public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

		public float value
		{
			get => m_Value;
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (m_Value == v) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		[SerializeField] float m_Value;
		[SerializeField] float m_Size = 0.2f;
		public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

		public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }

		public float value
		{
			get => m_Value;
			set
			{
				float v = Mathf.Clamp01(value);
				if (m_Value == v) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		public int characterLimit;
		[SerializeField] string m_Text = "";

		public string text
		{
			get => m_Text;
			set => m_Text = characterLimit > 0 && value != null && value.Length > characterLimit ? value.Substring(0, characterLimit) : value ?? "";
		}
	}
}
