namespace Quanenex
{
    /// <summary>
    /// A fighter unit; DetailCharacterUI shows its class as Fighter.
    /// </summary>
    public class MeleeCharacter : BasicBehaviour
    {
    }
}
