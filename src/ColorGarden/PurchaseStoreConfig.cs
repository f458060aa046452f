/*
 * An editor-created asset that holds coin and pack amounts for small, medium and large store
 * purchases, with a separate set of six VIP values.
 */
using UnityEngine;

namespace ColorGarden
{
	[CreateAssetMenu(fileName = "Store Purchase Config")]
	public class PurchaseStoreConfig : ScriptableObject
	{
		public long SmallCoinsAmount;
		public long MediumCoinsAmount;
		public long LargeCoinsAmount;
		public int SmallPacksAmount;
		public int MediumPacksAmount;
		public int LargePacksAmount;

		public long VipSmallCoinsAmount;
		public long VipMediumCoinsAmount;
		public long VipLargeCoinsAmount;
		public int VipSmallPacksAmount;
		public int VipMediumPacksAmount;
		public int VipLargePacksAmount;
	}
}
