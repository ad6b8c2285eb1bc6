/*
 * Maps each SpeedType to a number: movement values from 1 to 5, and attack intervals in seconds
 * from 5.0 down to 0.6, with slower types giving longer intervals.
 */
using System;

namespace Quanenex
{
    #region SpeedStatus
    [Serializable]
    public class SpeedValue
    {
        public SpeedType Type;

        public float Value
        {
            get
            {
                float MovementValue = 0;

                if (Type == SpeedType.VSlow) MovementValue = 1;
                else if (Type == SpeedType.Slow) MovementValue = 2;
                else if (Type == SpeedType.Normal) MovementValue = 3;
                else if (Type == SpeedType.Fast) MovementValue = 4;
                else MovementValue = 5;

                return MovementValue;
            }
        }
    }
    #endregion

    [Serializable]
    public class AttackSpeedValue
    {
        //Satuan Detik
        public SpeedType Type;
        public float Value
        {
            get
            {
                float seconds = 0;

                if (Type == SpeedType.VSlow) seconds = 5.0f;
                else if (Type == SpeedType.Slow) seconds = 3.9f;
                else if (Type == SpeedType.Normal) seconds = 2.8f;
                else if (Type == SpeedType.Fast) seconds = 1.7f;
                else seconds = .6f;

                return seconds;
            }
        }
    }

    [Serializable]
    public class SpellRadiusLevel
    {
        public int Level;
        public UnityEngine.Vector2 Radius;
    }
}
