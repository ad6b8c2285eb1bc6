// Stand-in for the ProCamera2D camera plug-in (own small replacement): the four camera components the game holds; a shake is written to the log.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DPanAndZoom : MonoBehaviour
    {
    }

    public class ProCamera2DCinematics : MonoBehaviour
    {
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        public void Shake()
        {
            Debug.Log("Camera shake");
        }
    }
}
