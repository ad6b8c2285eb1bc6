// Stand-in for the Unity engine's UI, events and event system (not Unity's code): buttons, texts, images, toggles, input fields, pointer events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 _arg0);

	public abstract class UnityEventBase
	{
		public abstract int GetListenerCount();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction _call) { m_Calls.Add(_call); }
		public void RemoveListener(UnityAction _call) { m_Calls.Remove(_call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public override int GetListenerCount() { return m_Calls.Count; }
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

	public class MaskableGraphic : Graphic { }


	public class Text : MaskableGraphic
	{
		[field: SerializeField] public string text { get; set; } = "";
	}

	public class Image : MaskableGraphic
	{
		[field: SerializeField] public Sprite sprite { get; set; }
		[SerializeField] float m_FillAmount = 1f;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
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
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Toggle : Selectable
	{
		[SerializeField] bool m_IsOn;
		public bool isOn
		{
			get { return m_IsOn; }
			set { m_IsOn = value; }
		}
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

	public class BaseEventData
	{
		public BaseEventData(EventSystem _eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem _eventSystem) : base(_eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public GameObject pointerDrag { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData _eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData _eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData _eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData _eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData _eventData); }
}
