// Stand-in of the UI kit's inventory example: one owned item of a database kind with a quality and level.
using System;

[Serializable]
public class InvGameItem
{
    public enum Quality { Broken, Damaged, Worn, Plain, Sturdy, Polished, Fine, Superior, Masterwork, Enchanted, Epic, Legendary }

    public int itemID;
    public InvBaseItem baseItem;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi)
    {
        itemID = id;
        baseItem = bi;
    }

    public string name
    {
        get { return baseItem == null ? null : quality + " " + baseItem.name; }
    }
}
