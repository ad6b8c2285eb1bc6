/*
 * Water spell: a target with another tag, other than PlayerHero and PlayerEnemy, takes damage,
 * while a target sharing the spell's tag receives setHealth with the same Damage value.
 */
using UnityEngine;

namespace Quanenex
{
	public class SpellWater : SpellBehavior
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
					
					// Targets with the same tag skip the PlayerHero and PlayerEnemy check and
					// always receive setHealth.
					if (!Targets [i].gameObject.tag.Equals (Tag)) {
						
						if (!Targets [i].gameObject.tag.Equals ("PlayerHero") && !Targets [i].gameObject.tag.Equals ("PlayerEnemy")) {
							Targets [i].gameObject.SendMessage ("TakeDamage", DamageParam, SendMessageOptions.DontRequireReceiver);
						}
					}else{
						Targets [i].gameObject.SendMessage ("setHealth", Damage, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			Targets.Clear ();
		}
		#endregion Behaviour
	}
}
