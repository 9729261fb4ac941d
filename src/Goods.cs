/// <summary>
/// Plain data record pairing an item type and index with its purchase id and bought flag.
/// </summary>
public class Goods
{
    public ItemType type;
    public bool isBuy;
    public int itemIdx = -1;
    public string iapId = "";


    public Goods(ItemType type, int itemIdx, string iapId, bool isBuy)
    {
        this.type = type;
        this.itemIdx = itemIdx;
        this.iapId = iapId;
        this.isBuy = isBuy;
    }
}
