/// <summary>
/// Holds a single public Link string and has no behaviour of its own.
/// </summary>
public class AnotherGame
{
    public string Link;    
}
