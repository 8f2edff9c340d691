using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The component on the MLPSocialManager's object that the Facebook network controller is given for its requests (lives
/// sent, lives asked for, invitations): it reads the requests the player received (/me/apprequests) and keeps them, sends
/// app requests and deletes the handled ones. A request carries its type and amount as its data, e.g.
/// {"type": "LifeReceived", "amount": "1"}; an invitation carries none.
/// </summary>
public class MLPFacebookRequestManager : MonoBehaviour
{
	protected const string REQUESTS_QUERY = "/me/apprequests";
	protected const string REQUEST_TITLE = "My Little Pony";
	protected const string NODE_TYPE = "type";
	protected const string NODE_AMOUNT = "amount";

	/// <summary>
	/// The requests received, as last read; null before they are read.
	/// </summary>
	public List<MLPSocialRequest> Requests { get; protected set; }

	/// <summary>
	/// Reads the requests received; each one's sender is the player findPlayer gives for its id, or else one of the sender's name.
	/// </summary>
	public void LoadRequests(Func<string, MLPSocialPlayer> findPlayer, Action<List<MLPSocialRequest>> onLoaded)
	{
		FB.API(REQUESTS_QUERY, HttpMethod.GET, delegate(IGraphResult result)
		{
			List<MLPSocialRequest> requests = new List<MLPSocialRequest>();
			object data = null;
			if (!string.IsNullOrEmpty(result.Error) || result.ResultDictionary == null || !result.ResultDictionary.TryGetValue("data", out data))
			{
				Debug.LogWarning("[MLPFacebookRequestManager] Requests not read: " + result.Error);
			}
			List<object> nodes = data as List<object>;
			if (nodes != null)
			{
				foreach (object node in nodes)
				{
					MLPSocialRequest request = ParseRequest(node as Dictionary<string, object>, findPlayer);
					if (request != null)
					{
						requests.Add(request);
					}
				}
			}
			Requests = requests;
			if (onLoaded != null)
			{
				onLoaded(requests);
			}
		});
	}

	/// <summary>
	/// Sends one request of this type and amount to each friend; no type sends an invitation.
	/// </summary>
	public void SendRequest(List<string> friendIds, MLPSocialRequestType? type, string amount, string message, Action onSent)
	{
		string data = string.Empty;
		if (type.HasValue)
		{
			Dictionary<string, object> dataNode = new Dictionary<string, object>();
			dataNode[NODE_TYPE] = type.Value.ToString();
			dataNode[NODE_AMOUNT] = amount;
			data = Json.Serialize(dataNode);
		}
		FB.AppRequest(message, friendIds, null, null, null, data, REQUEST_TITLE, delegate(IAppRequestResult result)
		{
			if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
			{
				Debug.LogWarning("[MLPFacebookRequestManager] Request not sent: " + result.Error);
			}
			else if (onSent != null)
			{
				onSent();
			}
		});
	}

	/// <summary>
	/// Deletes a handled request: it leaves the requests at once.
	/// </summary>
	public void DeleteRequest(MLPSocialRequest request)
	{
		if (Requests != null)
		{
			Requests.Remove(request);
		}
		FB.API(REQUESTS_QUERY + "/" + request.Id, HttpMethod.DELETE, delegate(IGraphResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogWarning("[MLPFacebookRequestManager] Request " + request.Id + " not deleted: " + result.Error);
			}
		});
	}

	public void Clear()
	{
		Requests = null;
	}

	protected MLPSocialRequest ParseRequest(Dictionary<string, object> node, Func<string, MLPSocialPlayer> findPlayer)
	{
		Dictionary<string, object> data = node != null ? (GetNode(node, "data") ?? Json.Deserialize(GetText(node, "data")) as Dictionary<string, object>) : null;
		MLPSocialRequest request = null;
		object type = null;
		if (data != null && data.TryGetValue(NODE_TYPE, out type) && type != null && Enum.IsDefined(typeof(MLPSocialRequestType), type.ToString()))
		{
			Dictionary<string, object> from = GetNode(node, "from");
			string fromId = GetText(from, "id");
			MLPSocialPlayer player = findPlayer != null ? findPlayer(fromId) : null;
			if (player == null)
			{
				player = new MLPSocialPlayer();
				player.Id = fromId;
				player.FBUserID = fromId;
				player.Name = GetText(from, "name");
				player.FirstName = player.Name;
			}
			DateTime created;
			long timeStamp = DateTime.TryParse(GetText(node, "created_time"), out created) ? created.ToFileTime() : 0;
			string amount = GetText(data, NODE_AMOUNT) ?? "1";
			request = new MLPSocialRequest(GetText(node, "id"), player, (MLPSocialRequestType)Enum.Parse(typeof(MLPSocialRequestType), type.ToString()), amount, timeStamp);
		}
		return request;
	}

	protected static Dictionary<string, object> GetNode(Dictionary<string, object> node, string key)
	{
		object value = null;
		if (node != null)
		{
			node.TryGetValue(key, out value);
		}
		return value as Dictionary<string, object>;
	}

	protected static string GetText(Dictionary<string, object> node, string key)
	{
		object value = null;
		if (node != null)
		{
			node.TryGetValue(key, out value);
		}
		return value != null ? value.ToString() : null;
	}
}
