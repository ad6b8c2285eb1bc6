/*
 * Fire spell: damages each collected target that does not share its tag and is not tagged
 * PlayerHero or PlayerEnemy, then empties the list.
 */
using UnityEngine;

namespace Quanenex
{
	public class SpellFire : SpellBehavior
	{
		#region Behaviour

		public override void giveSpellDamage ()
		{
			if (Targets.Count != 0) {
				
				DamageParam.Damage = Damage;
				DamageParam.Sender = this;
				
				for (int i = 0; i < Targets.Count; i++) {
					// A target destroyed since it was gathered is skipped.
					if (Targets [i] == null) {
						continue;
					}
					
					if (!Targets [i].gameObject.tag.Equals (Tag) &&
					    !Targets [i].gameObject.tag.Equals ("PlayerHero") &&
					    !Targets [i].gameObject.tag.Equals ("PlayerEnemy")) {
						// DontRequireReceiver lets objects that have no TakeDamage method pass
						// silently.
						Targets [i].gameObject.SendMessage ("TakeDamage", DamageParam, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			Targets.Clear ();
		}
		#endregion Behaviour
	}
}
