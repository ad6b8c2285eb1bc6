/*
 * At Start, deactivates every map effect object and then activates those whose MapID equals the
 * stage environment's MapEffectID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Quanenex
{
    [Serializable]
    public class MapEffect
    {
        public GameObject Map;

        public MapIdentity MapID;
    }

    public class MapEffectIdentity : BaseClass
    {
        public List<MapEffect> TheMap = new List<MapEffect>();

        public void Start()
        {
            for (int i = 0; i < TheMap.Count; i++)
            {
                TheMap[i].Map.SetActive(false);
            }

            // Every entry with a matching MapID turns on, so several objects can share one ID, and
            // with no match all stay off.
            for (int i = 0; i < TheMap.Count; i++)
            {
                if (TheMap[i].MapID == Loading.BattleBridgeData.BattleStageData.Environtment.MapEffectID)
                {
                    TheMap[i].Map.SetActive(true);
                }
            }
        }
    }
}
