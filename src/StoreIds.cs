using System;

/// <summary>
/// An entry of AppPurchaser's product lists: the store's product id, and for a chip pack the
/// chips that buying it credits.
/// </summary>
[Serializable]
public class StoreIds
{
    public string Id;
    public int price;
}
