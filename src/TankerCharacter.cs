namespace Quanenex
{
    /// <summary>
    /// A tank unit; EnemyAvatar opens its battle with one of these.
    /// </summary>
    public class TankerCharacter : BasicBehaviour
    {
    }
}
