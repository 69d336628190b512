/*
 * Stands in for the in-app purchase billing SDK (InAppPurchases, a script on the managers prefab that
 * is its own Instance). Buy reports failure unless Paid is set (by a test alone); when paid it reports
 * success with a new token. productIds: the item ids in the order of StoreManager.ProductsArr.
 */
using System;
using UnityEngine;

public class InAppPurchases : MonoBehaviour
{
    public static bool Paid;

    public static InAppPurchases Instance { get; private set; }

    public string[] productIds;
    public string phonenumber;

    void Awake()
    {
        Instance = this;
    }

    public void Buy(int index, Action<bool, string, string, string> done)
    {
        Debug.Log("InAppPurchases.Buy " + productIds[index]);
        done(Paid, productIds[index], Paid ? Guid.NewGuid().ToString("N") : null, phonenumber);
    }
}
