/// <summary>
/// Kinds of purchasable items; eAll is the only member.
/// </summary>
public enum ItemType
{
    eAll,
}
