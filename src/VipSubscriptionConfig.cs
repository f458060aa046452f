/*
 * VIP tuning asset; EconomyController adds VipEnergyPerDurationMultiplier to energy payouts and
 * multiplies the coin rate by BoostCoinsPerMinMultiplier.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Vip Subscription Config")]
public class VipSubscriptionConfig : ScriptableObject
{
    public int EnergyInstantly = 5;
    public int VipEnergyPerDurationMultiplier = 2;
    public float BoostCoinsPerMinMultiplier = 1.2f;
    public float StoreRewardMultiplier = 2f; 
}
