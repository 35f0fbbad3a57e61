using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class SocialManager : MonoBehaviour
{
	public static SocialManager instance = null;

	public ILeaderboard[] m_Leaderboards;
	public IAchievement[] m_AchievementsList;

	//temp array to store leaderboard IDs
	public string[] iosLeaderboards;
	public AchievementID[] iosAchievements;
	public string[] androidLeaderboards;
	public AchievementID[] androidAchievements;

	private string[] leaderboardIDs;
	private AchievementID[] achievementIDs;

	public string GetAchievementIdByType(AchievementType type)
	{
		for (int i = 0; i < achievementIDs.Length; ++i)
		{
			if (achievementIDs [i].type == type)
			{
				return achievementIDs [i].id;
			}
		}

		print ("Achievement type was not found!");
		return string.Empty;
	}


	void Awake(){

		//if singlton doesn't exist
		if (instance == null) {
			instance = this;
		//if singlton exists and it isn't the object then destroy it.
		}else if(instance != this){
			Destroy (gameObject);
			return;
		}

		DontDestroyOnLoad (gameObject);

		InitSocialManager();
	}

	public void SubmitScore(int board, int score) {
		if (leaderboardIDs == null) {
			print ("Could not submit score, leaderboards are not initialized");
			return;
		}
		Social.ReportScore (score, leaderboardIDs[board], ProcessSubmittedScore);
	}

	public void SubmitAchievement(string achievementID, double amount) {
		Social.ReportProgress (achievementID, amount, ProcessSubmittedAchievement);
	}

	public void EnableLeaderboardsUI() {
		Social.ShowLeaderboardUI ();
	}

	public void EnableAchievementsUI() {
		Social.ShowAchievementsUI ();
	}

	//Sets up variables. check if we're on Android or iOS. Important.
	void InitSocialManager(){
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate ();
		#if UNITY_ANDROID
			leaderboardIDs = androidLeaderboards;
			achievementIDs = androidAchievements;
		#elif UNITY_IOS
			leaderboardIDs = iosLeaderboards;
			achievementIDs = iosAchievements;
		#endif
		//This logs in the player and gives us authentication
		Social.localUser.Authenticate(ProcessAuthentication);
	}

	//after loggin the player in, we load the leaderboards.
	void ProcessAuthentication(bool success){
		if(success){
			print ("Authentication successful!");

			if (leaderboardIDs == null) {
				Debug.LogError ("leaderBoardIDs is empty! No leaderboards will be loaded.");
			}else
			{
				LoadLeaderBoards ();
			}


		}else{
			print ("Authentication failed.");
		}
	}

	//This creates a new leaderboard for every leaderboardID
	void LoadLeaderBoards(){

		m_Leaderboards = new ILeaderboard[leaderboardIDs.Length];

		for (int i = 0; i < m_Leaderboards.Length; i++) {
			m_Leaderboards [i] = Social.CreateLeaderboard ();
			m_Leaderboards [i].id = leaderboardIDs[i];
			//receive scores
			m_Leaderboards [i].LoadScores (ProcessLoadedScores);
		}

		LoadAchievements ();
	}

	void LoadAchievements ()
	{
		Social.LoadAchievements (ProcessLoadedAchievements);
	}

	void ProcessLoadedScores(bool success){
		if(success){
			print ("Scores loaded successfully");
		}else{
			print ("Loading scores failed :(");
		}
	}

	void ProcessLoadedAchievements (IAchievement[] achievements)
	{
		if (achievements.Length == 0)
			Debug.Log ("Error: no achievements found");
		else
		{
			Debug.Log ("Got " + achievements.Length + " achievements");
			m_AchievementsList = achievements;
		}
	}

	void ProcessSubmittedScore(bool success){
		if(success){
			print ("Score reported successfully!");
		}else{
			print ("Score was not submitted. :(");
		}
	}

	void ProcessSubmittedAchievement(bool success){
		if(success){
			print ("Acehievement reported successfully!");
		}else{
			print ("Acehievement was not submitted. :(");
		}
	}


}
