/*
 * Defines a serializable pairing of an id with a RectTransform, plus a ScriptableObject asset that
 * holds an array of them and looks entries up by id. GetAvatarData and GetAvatar each return the
 * first entry whose Id equals the given string. They return null when nothing matches, when the id
 * is null, or when the array is null or empty. GetIds returns every Id in array order, or null
 * instead of an empty list when there are no entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MLPUIStarterPackAvatarImageData
{	
	public string Id; 	
	public RectTransform AvatarImage;
}

[Serializable]
public class MLPUIStarterPackAvatarImageSet : ScriptableObject
{
	public MLPUIStarterPackAvatarImageData[] avatarsData;

    public MLPUIStarterPackAvatarImageData GetAvatarData(string textId)
    {
        MLPUIStarterPackAvatarImageData dataResult = null;

        if (textId != null && avatarsData != null && avatarsData.Length > 0)
        {
            int i = 0;
            int avatarsDataLength = avatarsData.Length;
            bool cancel = false;

            // The cancel flag stops the loop at the first match, so when Ids repeat the earliest
            // entry wins.
            while (i < avatarsDataLength && !cancel)
            {
                MLPUIStarterPackAvatarImageData data = avatarsData[i];

                if (data != null && data.Id != null && data.Id.Equals(textId))
                {
                    dataResult = data;
                    cancel = true;
                }
                ++i;
            }
        }

        return dataResult;
    }

    public List<string> GetIds()
    {
        List<string> result = null;

        if (avatarsData != null && avatarsData.Length > 0)
        {
            result = new List<string>();

            foreach (MLPUIStarterPackAvatarImageData avatar in avatarsData)
            {
                // Ids are added as they are, so a null Id shows up as null in the list.
                result.Add(avatar.Id);
            }
        }

        return result;
    }

    public RectTransform GetAvatar(string id)
    {
        RectTransform avatar = null;

        if (avatarsData != null && avatarsData.Length > 0)
        {
            foreach (MLPUIStarterPackAvatarImageData avatarData in avatarsData)
            {
                if (avatarData.Id != null && id != null && avatarData.Id.Equals(id))
                {
                    avatar = avatarData.AvatarImage;
                    break;
                }
            }
        }

        return avatar;
    }
}
