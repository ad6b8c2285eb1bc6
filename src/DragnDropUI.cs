/*
 * Moves its object with the pointer while dragged and hides it on release, keeping it in a static
 * field shared by all instances and disabling raycast blocking meanwhile.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Quanenex{
	public class DragNDropUI : BaseClass, IBeginDragHandler, IDragHandler, IEndDragHandler {
		public string ID;

		public static GameObject ItemCharacter;
		public void OnBeginDrag(PointerEventData eventData)
		{
			ItemCharacter = this.gameObject;
			GetComponent<CanvasGroup>().blocksRaycasts = false;
		}

		public void OnDrag(PointerEventData eventData)
		{
			transform.position = Input.mousePosition;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (ItemCharacter.activeInHierarchy == true){
				ItemCharacter.SetActive(false);
			}
			GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		
	}
}
