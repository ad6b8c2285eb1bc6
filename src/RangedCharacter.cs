namespace Quanenex
{
    /// <summary>
    /// A ranged unit; DetailCharacterUI shows its class as Range.
    /// </summary>
    public class RangedCharacter : BasicBehaviour
    {
    }
}
