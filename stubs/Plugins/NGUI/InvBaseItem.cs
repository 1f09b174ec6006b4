// Stand-in of the UI kit's inventory example: an item kind of the database.
using System;

[Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

    public int id;
    public string name;
    public Slot slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}
