/*
 * Store item and player data types that convert to and from JSON through SimpleJSON. The two store
 * item subclasses build on MLPStoreItemData in the same way. FromJson lets the base parser build
 * the object, then downcasts it and fills in the subclass fields. ToJson serializes the base,
 * parses that text back into a JSONClass, adds the subclass keys and writes it out again.
 * MLPItemData turns a store item into an id, type and count record. MLPMapRewardPlayerData records
 * whether the reward at a map level was taken, and instances sort by level id.
 */
using UnityEngine;
using System;
using JsonFx.Json;
using SimpleJSON;

[Serializable]
public class MLPInAppStoreItemData : MLPStoreItemData
{
	protected const string NODE_ANDROID_STORE_ID	= "android_store_id";
	protected const string NODE_IOS_STORE_ID		= "ios_store_id";
	
	public string AndroidStoreId;
	public string IOSStoreId;

	public MLPInAppStoreItemData(){}
	
	/// <summary>
	/// Copies every field one by one into a new instance, so any field added to the base class or
	/// this class must also be added here or clones will lose it.
	/// </summary>
	public override MLPStoreItemData Clone()
	{
		MLPInAppStoreItemData data= new MLPInAppStoreItemData();
		data.Id = Id;
		data.Name = Name;
		data.Description = Description;
		data.Price = Price;
		data.PriceString = PriceString;
		data.Amount = Amount;
		data.Type = Type;
		data.CustomData = CustomData;
		data.IsRewardable = IsRewardable;
		data.PackItems = PackItems;
		
		data.ItemImage = ItemImage;
		data.ItemImageContainerName = ItemImageContainerName;
		
		data.AndroidStoreId = AndroidStoreId;
		data.IOSStoreId		 = IOSStoreId;
		
		return data;
	}
	
	public override bool IsInAppItem(){ return true; }

	/// <summary>
	/// Returns the Android id whatever the platform; it is virtual so a subclass can choose per
	/// platform.
	/// </summary>
	public virtual string GetStoreID()
	{
		return AndroidStoreId;
	}
	
	public override string ToString()
	{
		string str = string.Format("[MLPInAppStoreItemData]\n[{0},\n{1},\n{2},\n{3},\n{4},\n{5},\n{6},\n{7},\n{8},\n{9},\n{10},\n{11}\n]", 
			Id, Name, Description, Price, PriceString, Amount.ToString(), Type.ToString(), CustomData, PackItems, IsInAppItem(), AndroidStoreId, IOSStoreId);

		return str;
	}
	
	public static MLPStoreItemData FromJson(JSONNode jsonData) 
	{
		// The `as` cast yields null unless the base parser built an MLPInAppStoreItemData, and
		// null is then returned unchanged. Keys missing from the JSON leave the store ids at their
		// current values.
		MLPInAppStoreItemData itemData = MLPStoreItemData.FromJson(jsonData) as MLPInAppStoreItemData;
		if (itemData != null)
		{
			JSONNode node = jsonData[NODE_ANDROID_STORE_ID];
			if (node != null) itemData.AndroidStoreId = (string)node;

			node = jsonData[NODE_IOS_STORE_ID];
			if (node != null) itemData.IOSStoreId = (string)node;
		}
		return itemData;
	}
	
	public override string ToJson() 
	{
		string json = null;
		string baseJson = base.ToJson();
		
		if (baseJson != null)
		{
			// The cast assumes the base JSON is an object. If the base returns null, this method
			// returns null too.
			JSONClass jsonMLPInAppStoreItemData = ((JSONClass)JSONNode.Parse(baseJson));
			jsonMLPInAppStoreItemData[NODE_ANDROID_STORE_ID] 	= AndroidStoreId;
			jsonMLPInAppStoreItemData[NODE_IOS_STORE_ID] 		= IOSStoreId;
			
			json = jsonMLPInAppStoreItemData.ToString();
		}
		
		return json;
	}
}

[Serializable]
public class MLPBoosterItemData : MLPStoreItemData
{
	protected const string NODE_TILE_TYPE		= "tile_type";
	protected const string NODE_TILE_COLOR		= "tile_color";
	
	public TileType 		TileType;
	public TileColorType 	TileColor;
	public bool				RandomColor;

	public MLPBoosterItemData(){}
	
	/// <summary>
	/// Field-by-field copy like the in-app clone, plus the tile fields.
	/// </summary>
	public override MLPStoreItemData Clone()
	{
		MLPBoosterItemData data= new MLPBoosterItemData();
		data.Id = Id;
		data.Name = Name;
		data.Description = Description;
		data.Price = Price;
		data.PriceString = PriceString;
		data.Amount = Amount;
		data.Type = Type;
		data.CustomData = CustomData;
		data.IsRewardable = IsRewardable;
		data.PackItems = PackItems;
		
		data.ItemImage = ItemImage;
		data.ItemImageContainerName = ItemImageContainerName;
		
		data.TileType 	= TileType;
		data.TileColor 	= TileColor;
		data.RandomColor = RandomColor;
		
		return data;
	}
	
	public override string ToString()
	{
		string str = string.Format("[MLPBoosterItemData]\n[{0},\n{1},\n{2},\n{3},\n{4},\n{5},\n{6},\n{7},\n{8},\n{9},\n{10}\n]", 
			Id, Name, Description, Price, Amount.ToString(), Type.ToString(), CustomData, PackItems, IsInAppItem(), TileType, TileColor);
		return str;
	}
	
	/// <summary>
	/// Tile enums are read as integers, which matches how ToJson writes them below.
	/// </summary>
	public static MLPStoreItemData FromJson(JSONNode jsonData) 
	{
		MLPBoosterItemData itemData = MLPStoreItemData.FromJson(jsonData) as MLPBoosterItemData;
		if (itemData != null)
		{
			JSONNode node = jsonData[NODE_TILE_TYPE];
			if (node != null) itemData.TileType = (TileType) node.AsInt;

			node = jsonData[NODE_TILE_COLOR];
			if (node != null) itemData.TileColor = (TileColorType) node.AsInt;
		}
		return itemData;
	}
	
	public override string ToJson() 
	{
		string json = null;
		string baseJson = base.ToJson();
		
		if (baseJson != null)
		{
			JSONClass jsonMLPBoosterItemData = ((JSONClass)JSONNode.Parse(baseJson));
			// Enums are stored as their integer value in string form, so changing the order of the
			// enum members changes what saved data means.
			jsonMLPBoosterItemData[NODE_TILE_TYPE] 	= ((int)this.TileType).ToString();
			jsonMLPBoosterItemData[NODE_TILE_COLOR]	= ((int)TileColor).ToString();
			json = jsonMLPBoosterItemData.ToString();
		}
		return json;
	}
}

public class MLPItemData
{
	public const string NODE_ID			= "id";
	public const string NODE_TYPE		= "type";
	public const string NODE_COUNT		= "count";
	
	public string Id 			= string.Empty;
	public MLPItemDataType Type;
	public int Count;

	public MLPItemData() {}
	
	public MLPItemData(MLPItemDataType type)
	{
		Type = type;
	}
	
	public MLPItemData(string id, MLPItemDataType type, int count)
	{
		Id = id;
		Type = type;
		Count = count;
	}

	/// <summary>
	/// A null argument still returns an item, with an empty Id, a Count of 0 and the default Type.
	/// Amount becomes Count.
	/// </summary>
	public static MLPItemData CreateItem(MLPStoreItemData data)
	{
		MLPItemData item = new MLPItemData();
		if (data != null)
		{
			item.Id   	= data.Id;
			item.Count 	= data.Amount;
			
			MLPItemDataType itemDataType = MLPItemDataType.Booster;
			
			// Only PowerUp maps to PowerUp, and every other store type falls back to Booster. For
			// example, a PowerUp item with Amount 3 gives Type PowerUp and Count 3.
			switch (data.Type)
			{
				case MLPStoreItemType.Booster: 
				{
					itemDataType = MLPItemDataType.Booster;
					break;
				}
				case MLPStoreItemType.PowerUp: 
				{
					itemDataType = MLPItemDataType.PowerUp;
					break;
				}
				default: 
				{
					itemDataType = MLPItemDataType.Booster;
					break;
				}
			}
			
			item.Type = itemDataType;
		}
		
		return item;
	}

	public static MLPItemData FromJson(JSONNode jsonData) 
	{
		if (jsonData != null)
		{
			// A missing id becomes "-1" here, unlike the empty string used by the parameterless
			// constructor. A null node returns null instead of an item.
			string id 			= "-1";
			MLPItemDataType type= MLPItemDataType.Booster;
			int count 			= 0;
			
			JSONNode node = jsonData[NODE_ID];
			if(node != null) id = node;

			node = jsonData[NODE_TYPE];
			if(node != null) type = (MLPItemDataType) node.AsInt;

			node = jsonData[NODE_COUNT];
			if(node != null) count = node.AsInt;

			MLPItemData itemData = new MLPItemData(id, type, count);
			return itemData;
		}
		
		return null;
	}
	
	public string ToJson() 
	{
		string json = null;
		
		JSONClass jsonMLPInAppStoreItemData = new JSONClass();
		// A null Id is written as an empty string, so the output always has all three keys.
		jsonMLPInAppStoreItemData[NODE_ID] 		= (Id != null) ? Id : string.Empty;
		jsonMLPInAppStoreItemData[NODE_TYPE]	= ((int)Type).ToString();
		jsonMLPInAppStoreItemData[NODE_COUNT] 	= Count.ToString();
		
		json = jsonMLPInAppStoreItemData.ToString();
		
		return json;
	}
}

[Serializable]
public class MLPMapRewardPlayerData : IComparable
{
	public const string NODE_LEVEL_ID		= "level_id";
	public const string NODE_TAKEN			= "taken";
	public const string NODE_REWARD_ID		= "reward_id";
	
	public int MapRewardLevelID;
	public bool Taken;
	public string RewardID = string.Empty;

	public MLPMapRewardPlayerData() {}
	
	public MLPMapRewardPlayerData(int levelID, bool taken, string rewardID)
	{
		MapRewardLevelID = levelID;
		Taken = taken;
		RewardID = rewardID;		
	}
	
	/// <summary>
	/// Orders by level id, so levels 3 and 5 give -1. A null or foreign object always gives 1,
	/// which puts this instance after it.
	/// </summary>
	public int CompareTo(object other)
	{
		int result = 1;

		if (other != null && other is MLPMapRewardPlayerData)
		{
			MLPMapRewardPlayerData level = (MLPMapRewardPlayerData)other;
			result = this.MapRewardLevelID.CompareTo(level.MapRewardLevelID);
		}
		
		return result;
	}
	
	public string ToJson() 
	{
		string json = null;
		
		JSONClass jsonMLPMapRewardPlayerData = new JSONClass();
		jsonMLPMapRewardPlayerData[NODE_LEVEL_ID] 		= MapRewardLevelID.ToString();
		// bool.ToString writes "True" or "False", which FromJson reads back with AsBool.
		jsonMLPMapRewardPlayerData[NODE_TAKEN] 			= Taken.ToString();
		jsonMLPMapRewardPlayerData[NODE_REWARD_ID] 		= RewardID;

		json = jsonMLPMapRewardPlayerData.ToString();
		
		return json;
	}
	
	/// <summary>
	/// Keys that are absent keep the constructor defaults: level 0, not taken, and an empty reward
	/// id.
	/// </summary>
	public static MLPMapRewardPlayerData FromJson(JSONNode jsonData) 
	{
		if (jsonData != null)
		{
			MLPMapRewardPlayerData mapRewardPlayerData = new MLPMapRewardPlayerData();

			JSONNode node = jsonData[NODE_LEVEL_ID];
			if (node != null) mapRewardPlayerData.MapRewardLevelID	= node.AsInt;

			node = jsonData[NODE_TAKEN];
			if (node != null) mapRewardPlayerData.Taken 			= node.AsBool;

			node = jsonData[NODE_REWARD_ID];
			if (node != null) mapRewardPlayerData.RewardID			= node;

			return mapRewardPlayerData;
		}
		
		return null;
	}
}
