/*
 * Holds a gift as a category id, an item id and a reason text; isFull defaults to true when the
 * constructor omits it.
 */
using UnityEngine;
using UnityEngine.UI;

public struct GiftStruct
{
    public int CategoryID;
    public int ItemID;
    public string Reason;
    public bool isFull;
    public GiftStruct(int catID, int itemID, string reason, bool isFull = true)
    {
        CategoryID = catID;
        ItemID = itemID;
        Reason = reason;
        this.isFull = isFull;
    }

}
