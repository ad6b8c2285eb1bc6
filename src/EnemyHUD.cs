using UnityEngine.UI;

namespace Quanenex
{
    /// <summary>
    /// The enemy avatar's part of the battle screen; EnemyAvatar fills its health bar.
    /// </summary>
    public class EnemyHUD : BaseClass
    {
        public Image CharacterHealthBar;
    }
}
