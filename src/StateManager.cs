/*
 * Holds the menu window currently shown, which starts at the main menu, and the full and
 * half-transparent tints used for card sprites.
 */
using UnityEngine;

namespace Quanenex
{
	public class StateManager : BaseClass
	{
		public UIWindowPosition UIWindowPosition = UIWindowPosition.MainMenu;

		[Header("Card Colors")]
		public Color SpriteNormalColor = new Color(1f, 1f, 1f, 1f);
		public Color SpriteHalfColor = new Color(1f, 1f, 1f, 0.5f);
	}
}
