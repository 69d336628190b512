/// <summary>
/// Serializable pair of a store product id and its consumable flag.
/// </summary>
[System.Serializable]
public class StoreItems
{
    public string id;
    public bool isConsumable;
}
