// Stand-in of the UI kit's inventory example: a scene's item database; every enabled one is listed.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enabled databases join a shared list, and FindByID returns the first item with that id among
/// them.
/// </summary>
public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> databases = new List<InvDatabase>();

    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static List<InvDatabase> list
    {
        get
        {
            databases.RemoveAll(d => d == null);
            return databases;
        }
    }

    void OnEnable()
    {
        if (!databases.Contains(this)) databases.Add(this);
    }

    void OnDisable()
    {
        databases.Remove(this);
    }

    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in list)
        {
            InvBaseItem item = db.items.Find(i => i.id == id);
            if (item != null) return item;
        }
        return null;
    }
}
