using UnityEngine;

namespace SoldeFen
{
	/// <summary>
	/// Play Games sign-in and the date-count leaderboard, through Social.
	/// </summary>
	public class GPGSManager : MonoBehaviour
	{
		public static GPGSManager Instance { get; private set; }

		void Awake()
		{
			Instance = this;
		}

		public void Login()
		{
			Social.localUser.Authenticate((bool success) => {
				Debug.Log("GPGSManager] Login " + success);
			});
		}

		public void CheckAchievementScore(int dateCount)
		{
			if (Social.localUser.authenticated)
				Social.ReportScore(dateCount, AppData.LEADERBOARD_DATE, (bool result) => {});
		}
	}
}
