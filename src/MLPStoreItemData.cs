/*
 * Holds one store item's data and converts it to and from JSON with SimpleJSON, using the NODE_
 * keys in both directions. Items sort by Type and then by Id. Helper checks classify packs by Type
 * and by markers inside CustomData. ParsePrice turns a store price text into a float and falls
 * back to digit extraction when the device culture cannot read it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using SimpleJSON;

using UnityEngine;

[Serializable]
public class MLPStoreItemData : IComparable
{

	#region Protected variabes

	// Nodes
	protected const string NODE_ID = "id";
	protected const string NODE_NAME = "name";
	protected const string NODE_DESCRIPTION = "description";
	protected const string NODE_PRICE = "price";
	protected const string NODE_PRICESTRING = "priceString";
	protected const string NODE_AMOUNT = "amount";
	protected const string NODE_TYPE = "type";
	protected const string NODE_CUSTOM_DATA = "custom_data";
	protected const string NODE_PACK_ITEMS = "pack_items";
	#endregion

	#region Public variables

	/// <summary>
	/// All variables for MLPStore Item
	/// </summary>
	public string Id;
	public string Name;
	public string Description;
	public string Price;
	public string PriceString;
	public int Amount;
	public MLPStoreItemType Type;
	public string CustomData;
	public bool IsRewardable;
	public List<string> PackItems;
	public Sprite ItemImage;
	public bool isShowedInShop;
	public string ItemImageContainerName;
	public bool isFree;

	#endregion


	#region Constructor

	public MLPStoreItemData ()
	{

	}
	#endregion

	/// <summary>
	/// Shallow copy: PackItems and ItemImage are shared with the original, so changing the list
	/// through one item changes it for both.
	/// </summary>
	public virtual MLPStoreItemData Clone()
	{
		MLPStoreItemData storeItemClone = new MLPStoreItemData () {
			Id = this.Id,
			Name = this.Name,
			Description = this.Description,
			Price = this.Price,
			PriceString = this.PriceString,
			Amount = this.Amount,
			Type = this.Type,
			CustomData = this.CustomData,
			IsRewardable = this.IsRewardable,
			PackItems = this.PackItems,
			ItemImage = this.ItemImage,
			ItemImageContainerName = this.ItemImageContainerName,
			isFree = this.isFree
		};
		return storeItemClone;
	}

	/// <summary>
	/// Orders first by Type, then by Id using string comparison; null or non-item arguments compare
	/// as equal (0).
	/// </summary>
	public int CompareTo(object otherObj)
	{
		int result = 0;

		// Exist the other object and it's a MLPStoreItemData
		if(otherObj != null && otherObj is MLPStoreItemData)
		{
			MLPStoreItemData otherItem = (MLPStoreItemData) otherObj;
			result = this.Type.CompareTo(otherItem.Type);
			if(result == 0)
			{
				if(this.Id != null && otherItem != null)
				{
					result = this.Id.CompareTo(otherItem.Id);
				}
				else if(this.Id != null)
				{
					result = 1;
				}
				else if(otherItem.Id != null)
				{
					result = -1;
				}

			}
		}

		return result;
	}


	public override string ToString ()
	{
		string str = string.Format ("[MLPStoreItemData]\n[{0},\n{1},\n{2},\n{3},\n{4},\n{5},\n{6},\n{7},\n{8},\n{9}\n]", Id, Name, Description, Price, PriceString, Amount.ToString(), Type.ToString(), IsRewardable, CustomData, PackItems);
		return str;
	}

	/// <summary>
	/// Both Pack and ContinuePack count as packs here.
	/// </summary>
	public virtual bool IsPack()
	{
		return (Type == MLPStoreItemType.Pack) || (Type == MLPStoreItemType.ContinuePack);
	}

	/// <summary>
	/// Fabric methos for create a MLPStoreItem from a json
	/// </summary>
	/// <param name="jsonData"></param>
	/// <returns></returns>
	public static MLPStoreItemData FromJson(JSONNode jsonData)
	{
		// Returns null for a null node. Absent keys are skipped, leaving field defaults. Type is
		// read as the enum's integer value, and pack_items is copied only when it is a non-empty
		// array.
		MLPStoreItemData item = null;

		if(jsonData != null)
		{
			item = new MLPStoreItemData();
			JSONNode tmpNode= jsonData[NODE_ID];
			if(tmpNode != null)
			{
				item.Id = tmpNode;
			}

			JSONNode tmpNode2 = jsonData[NODE_NAME];
			if(tmpNode2 != null)
			{
				item.Name = tmpNode2;
			}

			JSONNode tmpNode3 = jsonData[NODE_DESCRIPTION];
			if(tmpNode3 != null)
			{
				item.Description = tmpNode3;
			}

			JSONNode tmpNode4 = jsonData[NODE_PRICE];
			if(tmpNode4 != null)
			{
				item.Price = tmpNode4;
			}

			JSONNode tmpNode5 = jsonData[NODE_PRICESTRING];
			if(tmpNode5 != null)
			{
				item.PriceString = tmpNode5;
			}

			JSONNode tmpNode6 = jsonData[NODE_AMOUNT];
			if(tmpNode6 != null)
			{
				item.Amount = tmpNode6.AsInt;
			}


			JSONNode tmpNode7 = jsonData[NODE_TYPE];
			if(tmpNode7 != null)
			{
				item.Type = (MLPStoreItemType) tmpNode7.AsInt;
			}

			JSONNode tmpNode8 = jsonData[NODE_CUSTOM_DATA];
			if(tmpNode8 != null)
			{
				item.CustomData = tmpNode8;
			}

			JSONNode tmpNode9 = jsonData[NODE_PACK_ITEMS];
			if(tmpNode9 != null)
			{
				JSONArray jsonArray = tmpNode9.AsArray;
				if(jsonArray != null && jsonArray.Count >0)
				{
					item.PackItems = new List<string> ();
					for(int i = 0, count = jsonArray.Count; i < count; i++)
					{
						item.PackItems.Add (jsonArray [i]);
					}
				}
			}
		}

		return item;
	}

	/// <summary>
	/// return the json string of an item
	/// </summary>
	/// <returns>The json.</returns>
	public virtual string ToJson()
	{
		// Amount and Type are written as strings, Type as its integer value, which FromJson reads
		// back with AsInt. Each PackItems entry is parsed as JSON text before it is appended under
		// pack_items, so every entry must be valid JSON.
		string jsonData = null;

		JSONClass node = new JSONClass ();
		node[NODE_ID] = Id;
		node[NODE_NAME] = Name;
		node[NODE_DESCRIPTION] = Description;
		node[NODE_PRICE] = Price;
		node [NODE_PRICESTRING] = PriceString;
		node [NODE_AMOUNT] = Amount.ToString ();
		node [NODE_TYPE] = ((int)Type).ToString();
		node [NODE_CUSTOM_DATA] = CustomData;

		if(PackItems != null && PackItems.Count > 0)
		{
			for(int i = 0, count = PackItems.Count; i < count; i++)
			{
				string jsonVariable = PackItems[i];
				JSONNode tmpNode = JSONNode.Parse( jsonVariable );
				node[NODE_PACK_ITEMS].Add(tmpNode);
			}
		}

		jsonData = node.ToString ();
		return jsonData;
	}

	public virtual bool IsInAppItem()
	{
		return false;
	}

	/// <summary>
	/// Return if this item is a Starter pack
	/// </summary>
	/// <returns><c>true</c>, if starter pack was ised, <c>false</c> otherwise.</returns>
	public virtual bool IsStarterPack()
	{
		// Only Pack, not ContinuePack, can be a starter pack; CustomData is matched as a
		// substring.
		return (Type == MLPStoreItemType.Pack) && CustomData != null && CustomData.Contains("starter_pack");
	}

	/// <summary>
	/// Return if this item is a Coins pack
	/// </summary>
	/// <returns><c>true</c>, if coins pack, <c>false</c> otherwise.</returns>
	public virtual bool IsCoinsPack()
	{
        // Same substring test as IsStarterPack, with the coins_pack marker.
        return (Type == MLPStoreItemType.Pack) && CustomData != null && CustomData.Contains("coins_pack");
	}

	/// <summary>
	/// A store price as a number: in the device's culture, else from its digits, whatever its symbol and separators.
	/// </summary>
	public static float ParsePrice(string price)
	{
		// price must not be null: a failed culture parse falls through to the loop, which iterates
		// over it.
		float value;
		if (float.TryParse(price, NumberStyles.Currency, CultureInfo.CurrentCulture, out value))
		{
			return value;
		}

		string number = "";
		// Keeps the digits and turns each '.' or ',' into '.'. Separators before the first digit
		// and all other characters are dropped. Example: 'R$ 1.234,56' becomes '1.234.56'.
		foreach (char c in price)
		{
			if (char.IsDigit(c))
			{
				number += c;
			}
			else if ((c == '.' || c == ',') && number.Length > 0)
			{
				number += '.';
			}
		}

		// The last separator is taken as the decimal point unless exactly three digits follow it;
		// then it is read as a thousands separator. Example: '1.234.56' gives integral 1234 and
		// fraction 56, so 1234.56. '1,234' becomes '1.234'; three digits follow, so it parses as
		// 1234.
		int last = number.LastIndexOf('.');
		if (last >= 0 && number.Length - last - 1 == 3)
		{
			last = -1;
		}
		string integral = (last >= 0 ? number.Substring(0, last) : number).Replace(".", "");
		string fraction = last >= 0 ? number.Substring(last + 1) : "";
		// With no digits the text is '.', which fails to parse and leaves value at 0.
		float.TryParse(integral + "." + fraction, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		return value;
	}


	public virtual string GetItemImageContainerPath()
	{
		// A null or empty name gives an empty path rather than the Store/BuyItemPopUp prefix
		// alone.
		if (!string.IsNullOrEmpty (ItemImageContainerName)) {
			return "Store/BuyItemPopUp/" + ItemImageContainerName;
		}
		return string.Empty;
	}

}
