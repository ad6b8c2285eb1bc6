using UnityEngine;

namespace Quanenex
{
	/// <summary>
	/// The player's side of the PVP page; its full-body avatar hides while a card detail is open.
	/// </summary>
	public class PlayerDetailUI : BaseClass
	{
		public GameObject AvatarFullBody;
	}
}
