/*
 * Forwards animation events to other objects. An index picks a receiver and method name to
 * message, sound requests go to the first receiver's playSound, and further calls shake the camera
 * or deactivate every listed object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Quanenex
{
    [System.Serializable]
    public class AnimationEventReceiver
    {
        public GameObject Receiver;
        public string MethodName;
    }

    public class AnimationListener : BaseClass
    {
        public List<AnimationEventReceiver> AnimListener;
        public List<GameObject> ObjectToDeactivate;

        public void SendEvent(int _index)
        {
            // DontRequireReceiver means a receiver without the named method is skipped without an
            // error.
            AnimListener[_index].Receiver.SendMessage(AnimListener[_index].MethodName, SendMessageOptions.DontRequireReceiver);
        }
        public void PlaySoundByName(string _name)
        {
            // The sound name is passed as the argument, and only the first list entry is messaged.
            AnimListener[0].Receiver.SendMessage("playSound", _name, SendMessageOptions.DontRequireReceiver);
        }
        public void ShakeCamera()
        {
            CameraShake.Shake();
        }

        public void DeactiveObject()
        {
            for (int i = 0; i < ObjectToDeactivate.Count; i++)
                ObjectToDeactivate[i].SetActive(false);
        }
    }
}
