/*
 * Declares an empty component class that derives from BaseClass and adds no members.
 */
using UnityEngine.Events;

namespace Quanenex
{
    public class EventObject : BaseClass
    {
    }
}
