/*
 * Holds float multipliers set in the inspector, grouped for shop, chest, VIP free coin, VIP chest,
 * special offer and top-up entries. It exposes the most recently awakened instance through a
 * static field and has no logic of its own.
 */
using UnityEngine;

public class GPMIncomeMultiplier : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. It stays null until an instance has awoken, and a later instance replaces
    /// an earlier one.
    /// </summary>
    public static GPMIncomeMultiplier Instance;
    public float MultiplierShop1;
    public float MultiplierShop2;
    public float MultiplierShop3;
    public float MultiplierShop4;
    public float MultiplierChest1;
    public float MultiplierChest2;
    public float MultiplierChest3;
    public float MultiplierChest4;
    public float MultiplierChest5;
    public float MultiplierVIPFreeCoin1;
    public float MultiplierVIPFreeCoin2;
    public float MultiplierVIPFreeCoin3;
    public float MultiplierVIPFreeCoin4;
    public float MultiplierVIPFreeCoin5;
    public float MultiplierChestVIP1;
    public float MultiplierChestVIP2;
    public float MultiplierChestVIP3;
    public float MultiplierChestVIP4;
    public float MultiplierSpecialOffer1;
    public float MultiplierSpecialOffer2;
    public float MultiplierSpecialOffer3;
    public float MultiplierSpecialOffer4;
    public float MultiplierSpecialOffer5;
    public float MultiplierTopUp1;
    public float MultiplierTopUp2;
    public float MultiplierTopUp3;
    public float MultiplierTopUp4;

    void Awake()
    {
        Instance = this;
    }
}
