/*
 * Inspector-editable row that pairs one mining site's miner object, open button and icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


namespace Quanenex
{   
    [Serializable]
    public class MiningSiteUI
    {
        public GameObject Miner;
        public Button OpenPanel;
        public Sprite miningIcon;
    }
}
