/// <summary>
/// A request between players of a social network, such as lives asked for or received.
/// </summary>
[System.Serializable]
public class MLPSocialRequest
{
	public string Id;
	public MLPSocialPlayer Player;
	public MLPSocialRequestType Type;
	public string Amount;
	public long TimeStamp;

	public MLPSocialRequest()
	{
	}

	public MLPSocialRequest(string id, MLPSocialPlayer player, MLPSocialRequestType type, string amount, long timeStamp)
	{
		Id = id;
		Player = player;
		Type = type;
		Amount = amount;
		TimeStamp = timeStamp;
	}

	public override string ToString()
	{
		string playerId = Player != null ? Player.Id : null;
		return string.Format("[MLPSocialRequest {0}: {1} x{2} from {3}]", Id, Type, Amount, playerId);
	}
}
