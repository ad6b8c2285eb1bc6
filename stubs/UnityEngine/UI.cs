// Stand-in for the Unity engine's UI, events and event system (not Unity's code): buttons, texts, images, toggles, input fields, pointer events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction _call) { m_Calls.Add(_call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke() { foreach (UnityAction a in m_Calls.ToArray()) a(); }
	}

}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		[field: SerializeField] public Color color { get; set; } = Color.white;
		[field: SerializeField] public Material material { get; set; }
	}

	public class Text : Graphic
	{
		[field: SerializeField] public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		[field: SerializeField] public Sprite sprite { get; set; }
		[SerializeField] float m_FillAmount = 1f;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Clamp(value, 0f, 1f); } }
	}

	public class Selectable : MonoBehaviour
	{
		[field: SerializeField] public bool interactable { get; set; } = true;
		[field: SerializeField] public Graphic targetGraphic { get; set; }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } }
	}

	public class Toggle : Selectable
	{
		/// <summary>
		/// Setting isOn raises no event here; Unity's Toggle invokes onValueChanged when the value
		/// changes.
		/// </summary>
		[field: SerializeField] public bool isOn { get; set; }
	}

	public class InputField : Selectable
	{
		[SerializeField] string m_Text = "";
		public string text
		{
			get { return m_Text; }
			set
			{
				m_Text = value ?? "";
			}
		}
	}

}

namespace UnityEngine.EventSystems
{
	/// <summary>The event system; IsPointerOverGameObject answers the host-settable PointerOverUI.</summary>
	public class EventSystem
	{
		public static bool PointerOverUI;
		public static EventSystem current { get; set; } = new EventSystem();
		public bool IsPointerOverGameObject(int _pointerId) { return PointerOverUI; }
	}

	public class PointerEventData
	{
		/// <summary>
		/// The event system argument is dropped, while Unity's PointerEventData keeps it.
		/// </summary>
		public PointerEventData(EventSystem _eventSystem) { }
	}

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData _eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData _eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData _eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData _eventData); }
	public interface IDropHandler { void OnDrop(PointerEventData _eventData); }
}
