/*
 * Lists the in-app coin offers in a scroll view. LoadData keeps the store items marked for the
 * shop, drops null and rewardable ones, wraps each in BuyCoinsElementData and sorts them by price
 * from cheapest up. FillScroll then creates one element per entry, using PackElementPrefab for
 * Pack items and the default prefab for all others. Orientation changes are ignored.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;

public class BuyCoinsElementData : MLPUIScrollElementData
{
    public MLPInAppStoreItemData StoreItem;

    public BuyCoinsElementData(MLPInAppStoreItemData item)
    {
        // A null item leaves StoreItem unset.
        if (item != null)
        {
            this.StoreItem = item;
        }

    }

    /// <summary>
    /// Orders by the parsed price, so items whose prices parse to 0.99 and 4.99 sort in that order.
    /// A null or different-typed other returns -1, which places this item first.
    /// </summary>
    public override int CompareTo(object other)
    {
        int result = 0;

        if (other != null && other is BuyCoinsElementData)
        {
            BuyCoinsElementData otherBuyCoinElementdata = (BuyCoinsElementData)other;

            float value = MLPStoreItemData.ParsePrice(this.StoreItem.Price);
            float otherValue = MLPStoreItemData.ParsePrice(otherBuyCoinElementdata.StoreItem.Price);

            result = value.CompareTo(otherValue);
        }
        else
        {
            result = -1;
        }

        return result;
    }
}

public class MLPBuyCoinsController : MLPUIScrollController<BuyCoinsElementData, MLPUIBuyCoinsElement>
{
    public MLPUIBuyCoinsElement PackElementPrefab;

	public override void LoadData (){
		base.LoadData();

        List<MLPInAppStoreItemData> itemsToProcess = new List<MLPInAppStoreItemData>();

        // Data is replaced on each load, so entries from an earlier load do not carry over.
        Data = new List<BuyCoinsElementData>();

        List<MLPInAppStoreItemData> shopInAppItems = Singleton<MLPStoreManager>.Instance.GetInAppItems();

        if (shopInAppItems != null && shopInAppItems.Count >0)
        {
            foreach (MLPInAppStoreItemData item in shopInAppItems)
            {
                // The first pass keeps only items shown in the shop. The second pass below also
                // removes nulls and rewardable items.
                if (item.isShowedInShop)
                {
                    itemsToProcess.Add(item);
                }

            }
        }

        

        if (itemsToProcess != null && itemsToProcess.Count >0)
        {
            int itemsCount = itemsToProcess.Count;
            for (int i =0; i< itemsCount; i++)
            {
                MLPInAppStoreItemData item = itemsToProcess[i];

                if (item != null && !item.IsRewardable)
                {
                    Data.Add(new BuyCoinsElementData(item));
                }
            }
        }

		// List.Sort uses CompareTo above, which gives ascending price.
		Data.Sort ();
	}


	//Filling scroll with item
	public override void FillScroll ()
	{
		// The inverse fill creates elements from last to first, but ElementIndex still records
		// each entry's position in the sorted Data. Indices therefore match Data in either
		// direction.
		if (InverseFillScroll) {
			for (int i = Data.Count - 1; i >= 0; i--) {
				BuyCoinsElementData element = Data [i];

				element.ElementIndex = i;
                // Pack items get their own prefab. The overload without a prefab uses the scroll
                // controller's default.
                if (element.StoreItem.Type == MLPStoreItemType.Pack)
                {
                    CreateNewElement(element, true, Content, PackElementPrefab);
                }
                else
                {
                    CreateNewElement(element, true, Content);
                }
				
			}
		} else {
			for (int i = 0, max = Data.Count; i < max; i++) {
				BuyCoinsElementData element = Data [i];

				element.ElementIndex = i;
                if (element.StoreItem.Type == MLPStoreItemType.Pack)
                {
                    CreateNewElement(element, true, Content, PackElementPrefab);
                }
                else
                {
                    CreateNewElement(element, true, Content);
                }
				
			}
		}

		
	}

	/// <summary>
	/// Left empty so an orientation change does not rebuild or relayout the list.
	/// </summary>
	protected override void HandleOnOrientationChanged (GM3ScreenOrientation newOrientation)
	{
	}
}
