// Stand-in for Unity's engine (UnityEngine.SocialPlatforms): a leaderboard with no platform behind it; loading fails and leaves no scores.
namespace UnityEngine.SocialPlatforms
{
	public class Leaderboard : ILeaderboard
	{
		private string m_Id = "";

		public string id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		public IScore[] scores
		{
			get { return new IScore[0]; }
		}

		public void LoadScores(System.Action<bool> callback)
		{
			Debug.Log("Social: LoadScores " + m_Id + " fails, no platform account");
			if (callback != null)
			{
				callback(false);
			}
		}
	}
}
