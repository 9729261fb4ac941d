/// <summary>
/// What a piece of goods unlocks; eAll is the full version.
/// </summary>
public enum ItemType
{
    eAll,
}
