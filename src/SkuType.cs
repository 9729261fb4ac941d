/// <summary>
/// Kind of store product: Managed is bought once and kept, Unmanaged can be bought again.
/// </summary>
public enum SkuType
{
    Managed,
    Unmanaged,
}
