/*
 * Forwards 2D trigger enter and exit events from this object's collider to the assigned Behaviour,
 * which must be set.
 */
using UnityEngine;

namespace Quanenex
{
public class TriggerReceiver : BaseClass
{
	public BasicBehaviour Behaviour;
		
	public void OnTriggerEnter2D (Collider2D collision)
	{
		Behaviour.DoTriggerEnter (collision);
	}
		
	public void OnTriggerExit2D (Collider2D collision)
	{
		Behaviour.DoTriggerExit (collision);
	}
}
}
