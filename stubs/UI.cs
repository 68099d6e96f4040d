// Stand-in for Unity's UI and event types (not Unity's code): Text, Image, Slider and Button keep
// what the scripts set; a Button's onClick calls its listeners.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { public Color color = Color.white; }
	public class Text : Graphic { public string text = ""; }
	public class Image : Graphic { public Sprite sprite; }

	public class Slider : MonoBehaviour
	{
		float current;
		float maximum = 1;
		public float minValue;
		public bool wholeNumbers;
		public float maxValue { get { return maximum; } set { maximum = value; this.value = current; } }
		/// <summary>
		/// Unity's Slider also raises onValueChanged when its value changes; this stub has no such
		/// event.
		/// </summary>
		public float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maximum);
				current = wholeNumbers ? (float)System.Math.Round(v) : v;
			}
		}
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
