/*
 * Thunder spell: each collected target that does not share its tag and is neither PlayerHero nor
 * PlayerEnemy takes damage and is then sent a stun.
 */
using UnityEngine;

namespace Quanenex
{
	public class SpellThunder : SpellBehavior
	{
		/// <summary>
		/// Passed as the setStun argument to every target that takes damage.
		/// </summary>
		public float stunTime = 2.0f;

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
						
						Targets [i].gameObject.SendMessage ("TakeDamage", DamageParam, SendMessageOptions.DontRequireReceiver);
						// The stun is sent only to targets that were also damaged, and after the
						// damage.
						Targets [i].gameObject.SendMessage ("setStun", stunTime, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			Targets.Clear ();
		}
		#endregion Behaviour
	}
}
