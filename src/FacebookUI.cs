/*
 * Empty component deriving from BaseClass; it adds no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex {
    public class FacebookUI : BaseClass {
    }
}
