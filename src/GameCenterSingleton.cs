/*
 * Wraps Google Play Games behind Unity's Social API for sign-in, leaderboards, achievements and
 * two-player real-time rooms. The Instance getter finds or creates the single component, then
 * configures and activates the Play Games platform before starting authentication. Achievement
 * calls turn an AchievementKind and tier index into an ID and add progress on top of a locally
 * cached achievement list, which is refreshed after each successful report. Room callbacks set
 * GameManager's join and multiplayer flags and read the local participant, which sending and
 * receiving rely on. Each message is a ushort NetworkProtocol tag plus BinaryWriter fields, read
 * back in the same order and passed to the lobby.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System.IO;

using UnityEngine.SocialPlatforms;

/// <summary>
/// Implements RealTimeMultiplayerListener, so the room calls below pass this component as the
/// listener, and Play Games invokes the On... methods here.
/// </summary>
public class GameCenterSingleton : MonoBehaviour, RealTimeMultiplayerListener
{
    #region member
	/// <summary>
	/// A minimum and maximum of one opponent makes every room created here exactly two players.
	/// </summary>
	const int MinOpponents = 1, MaxOpponents = 1;
    const int GameVariant = 0;

	/// <summary>
	/// Each member's value is an index into PlayCountValue and into both play-count achievement ID
	/// arrays, e.g. Play_Count_30 is 3, and PlayCountValue[3] is 30.
	/// </summary>
	public enum PlayCount
	{
		Play_Count_1 = 0,
		Play_Count_5,
		Play_Count_10,
		Play_Count_30,
		Play_Count_60,
		Play_Count_100,
		Play_Count_150,
		Play_Count_210,
		Play_Count_280,
		Play_Count_400,
	} 

	/// <summary>
	/// Selects which ID array AddAchievementProgress(AchievementKind, int) indexes into.
	/// </summary>
	public enum AchievementKind
	{
		PlayCount_Cure = 0,
		PlayCount_Infect,
		CollectBird_Cure,
		CollectBird_Infect,
	}

    // google play game service
    private string GOOGLE_CURE_ID = "YOUR_LEADERBOARD_ID_CURE";
    /// <summary>
    /// The switch in ReportScore(int, LeaderBoardKind) sends any kind other than Cure or Infect to
    /// this leaderboard.
    /// </summary>
    private string GOOGLE_INFECT_ID = "YOUR_LEADERBOARD_ID_INFECT";
    private string GOOGLE_DISTANCE_ID = "YOUR_LEADERBOARD_ID_DISTANCE";

    /// <summary>
    /// Ten entries each, so play-count indexes run from 0 to 9, matching the ten PlayCount members.
    /// The two bird arrays below have five entries, for indexes 0 to 4.
    /// </summary>
    private string[] GOOGLE_QUEST_PLAY_COUNT_CURE = new string[] { "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_CURE_1", "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_CURE_2", 
                                                                    "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_CURE_3", "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_CURE_4", 
                                                                    "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_CURE_5", "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_CURE_6", 
                                                                    "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_CURE_7", "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_CURE_8", 
                                                                    "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_CURE_9", "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_CURE_10" };
    private string[] GOOGLE_QUEST_PLAY_COUNT_INFECT = new string[] { "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_INFECT_1", "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_INFECT_2", 
                                                                    "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_INFECT_3", "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_INFECT_4", 
                                                                    "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_INFECT_5", "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_INFECT_6", 
                                                                    "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_INFECT_7", "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_INFECT_8", 
                                                                    "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_INFECT_9", "YOUR_ACHIEVEMENT_ID_PLAY_COUNT_INFECT_10" };
    private string[] GOOGLE_QUEST_COLLECT_BIRD_CURE = new string[] { "YOUR_ACHIEVEMENT_ID_COLLECT_BIRD_CURE_1", "YOUR_ACHIEVEMENT_ID_COLLECT_BIRD_CURE_2", 
                                                                    "YOUR_ACHIEVEMENT_ID_COLLECT_BIRD_CURE_3", "YOUR_ACHIEVEMENT_ID_COLLECT_BIRD_CURE_4", 
                                                                    "YOUR_ACHIEVEMENT_ID_COLLECT_BIRD_CURE_5" };
    private string[] GOOGLE_QUEST_COLLECT_BIRD_INFECT = new string[] { "YOUR_ACHIEVEMENT_ID_COLLECT_BIRD_INFECT_1", "YOUR_ACHIEVEMENT_ID_COLLECT_BIRD_INFECT_2", 
                                                                       "YOUR_ACHIEVEMENT_ID_COLLECT_BIRD_INFECT_3", "YOUR_ACHIEVEMENT_ID_COLLECT_BIRD_INFECT_4", 
                                                                       "YOUR_ACHIEVEMENT_ID_COLLECT_BIRD_INFECT_5" };

	/// <summary>
	/// Thresholds that pair by position with the PlayCount and CollectBird members, e.g.
	/// CollectBird.Collect_Bird_18 is 3, and CollectBirdValue[3] is 18.
	/// </summary>
	public static int[] PlayCountValue = new int[] { 1, 5, 10, 30, 60, 100, 150, 210, 280, 400 };
	public static int[] CollectBirdValue = new int[] { 2, 4, 10, 18, 27 };

    /// <summary>
    /// Indexes CollectBirdValue and the two collect-bird achievement ID arrays, from 0 to 4.
    /// </summary>
    public enum CollectBird
    {
        Collect_Bird_2 = 0,
        Collect_Bird_4,
        Collect_Bird_10,
        Collect_Bird_18,
        Collect_Bird_27,
    }
    #endregion

    /// <summary>
    /// Gates whether the Instance getter may build a new GameObject when none exists in the scene.
    /// </summary>
    private static bool canCreate = true;
    private static GameCenterSingleton instance;
    /// <summary>
    /// Lazily resolves the singleton: first a scene search, then, if canCreate allows it, a new
    /// GameObject carrying this component. SetGameCenter and Initialize run only on that first
    /// resolution.
    /// </summary>
    public static GameCenterSingleton Instance
    {
        get
        {
            // After the first successful resolution, later reads skip straight to the return, so
            // platform setup and authentication run once per instance.
            if (instance == null)
            {
                instance = (GameCenterSingleton)FindObjectOfType(typeof(GameCenterSingleton));
                if (instance == null)
                {
                    if (canCreate)// for quit
                    {
                        // The new GameObject is named after the type and receives the component
                        // through its constructor, and GetComponent fetches that component.
                        instance = new GameObject(typeof(GameCenterSingleton).ToString(), typeof(GameCenterSingleton)).GetComponent<GameCenterSingleton>();
                    }

                    if (instance == null)
                    {
                        Debug.LogError("Immortal Intance Init ERROR - " + typeof(GameCenterSingleton).ToString());
                    }
                }

                // SetGameCenter must run before Initialize, because Initialize authenticates
                // through Social.localUser, which uses the platform that Activate installs.
                if (instance != null)
                {
                    instance.SetGameCenter();
                    instance.Initialize();
                }
                
            }
            return instance;
        }
    }
    
    /// <summary>
    /// Registers OnInvitationReceived as the invitation handler and makes Play Games the active
    /// Social platform.
    /// </summary>
    public void SetGameCenter()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .WithInvitationDelegate(OnInvitationReceived)
                .Build();
        // InitializeInstance takes the built configuration, and Activate then points Social.Active
        // at PlayGamesPlatform, which LogOut's cast relies on.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        Debug.LogError("11111111111111 - android - gcs");
    }

    

    /// <summary>
    /// 게임센터 인증 처리
    /// </summary>
    public void Initialize()
    {
        // Starts sign-in only when not already signed in. The callback only logs the outcome, so
        // callers can't wait on it.
        if (!IsUserAuthenticated())
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    Debug.LogError("Social.localUser.Authenticate true");
                } 
                else
                {
                    Debug.LogError("Social.localUser.Authenticate false");
                }
            });
        }
    }

    /// <summary>
    /// 게임센터 로그아웃 처리
    /// </summary>
    public void LogOut()
    {
        // Signs out through PlayGamesPlatform directly, since the Social API itself has no
        // sign-out call.
        if (IsUserAuthenticated())
        {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
        }
    }

    /// <summary>
    /// 인증 여부
    /// </summary>
    /// <returns></returns>
    public bool IsUserAuthenticated()
    {
        if (Social.localUser.authenticated)
        {
            return true;
        }

        Debug.Log("User not Authenticated");
        return false;
    }           

    /// <summary>
    /// 업적 뷰 표시
    /// </summary>
    public void ShowAchievementUI()
    {
        // When not signed in, sign-in is started, and the UI call follows straight away without
        // waiting for that sign-in to finish. ShowLeaderboardUI follows the same pattern.
        if (!IsUserAuthenticated())
        {
            Initialize();
        }

        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// 리더보드 뷰 표시
    /// </summary>
    public void ShowLeaderboardUI()
    {                
        if (!IsUserAuthenticated())
        {
            Initialize();
        }

        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Does nothing when the user isn't signed in. Otherwise it maps the kind to a leaderboard ID
    /// and posts the score, logging the result.
    /// </summary>
    public void ReportScore(int score, LeaderBoardKind lbKind)
    {
        if (Social.localUser.authenticated)
        {
            string leaderBoardID = string.Empty;

            // Cure and Infect have their own boards, and every other kind falls to the distance
            // board.
            switch (lbKind)
            {
                case LeaderBoardKind.Cure:
                    leaderBoardID = GOOGLE_CURE_ID;
                    break;
                case LeaderBoardKind.Infect:
                    leaderBoardID = GOOGLE_INFECT_ID;
                    break;
                default:
                    leaderBoardID = GOOGLE_DISTANCE_ID;
                    break;
            }

            // Reporting is asynchronous, and the callback only logs success or failure.
            Social.ReportScore(score, leaderBoardID, (bool success) =>
            {
                Debug.Log((success) ? "Reported score successfully" : "Failed to report score");
            });
        }
    }

    /// <summary>
    /// Reports the score (via Social class) on a certain leaderboard
    /// </summary>
    /// <param name="score"></param>
    /// <param name="leaderBoardID"></param>
    public void ReportScore(int score, string leaderBoardID)
    {
        if (Social.localUser.authenticated)
        {
            Debug.Log("Reporting score " + score + " on leaderboard " + leaderBoardID);

            Social.ReportScore(score, leaderBoardID, (bool success) =>
            {
                Debug.Log((success) ? "Reported score successfully" : "Failed to report score");
            });
        }
    }

    /// <summary>
    /// 특정 업적의 진행 정도 추가
    /// </summary>
    /// <param name="aKind"></param>
    /// <param name="index"></param>
    public void AddAchievementProgress(AchievementKind aKind, int index)
    {
        // The index selects the tier inside the chosen array, e.g. PlayCount_Infect with index 2
        // uses the third infect ID. An index past the end, 10 or more for play count or 5 or more
        // for birds, throws IndexOutOfRangeException.
        string achievementID = string.Empty;

        switch (aKind)
        {
            case AchievementKind.PlayCount_Cure:
                achievementID = GOOGLE_QUEST_PLAY_COUNT_CURE[index];
                break;
            case AchievementKind.PlayCount_Infect:
                achievementID = GOOGLE_QUEST_PLAY_COUNT_INFECT[index];
                break;
            case AchievementKind.CollectBird_Cure:
                achievementID = GOOGLE_QUEST_COLLECT_BIRD_CURE[index];
                break;
            case AchievementKind.CollectBird_Infect:
                achievementID = GOOGLE_QUEST_COLLECT_BIRD_INFECT[index];
                break;
            default:
                break;
        }

        // Adds a full 100 percent, so each tier is reported as finished in one call.
        AddAchievementProgress(achievementID, 100);
    }

    /// <summary>
    /// 특정 업적의 진행 정도 추가
    /// </summary>
    /// <param name="achievementID"></param>
    /// <param name="percentageToAdd"></param>
    public bool AddAchievementProgress(string achievementID, float percentageToAdd)
    {
        // Looks the ID up in the cached list, which stays null until LoadAchievements has
        // completed at least once.
        IAchievement iachievement = GetAchievement(achievementID);

        if (iachievement != null)
        {
            // New progress is the cached percentCompleted plus the increment, e.g. a cached 40
            // plus 100 reports 140. Without a cached entry, the increment alone is reported.
            return ReportAchievementProgress(achievementID, (float)iachievement.percentCompleted + percentageToAdd);
        }
        else
        {
            return ReportAchievementProgress(achievementID, percentageToAdd);
        }   
    }

    /// <summary>
    /// 업적 진행 정도 보고
    /// </summary>
    /// <param name="achievementID"></param>
    /// <param name="progressCompleted"></param>
    public bool ReportAchievementProgress(string achievementID, float progressCompleted)
    {
        // Returns false without reporting when the user isn't signed in, and true without
        // reporting when the cache marks the achievement complete.
        if (Social.localUser.authenticated)
        {
            // Completion is judged from the cached list only, so an achievement missing from the
            // cache counts as not complete and is reported.
            if (!IsAchievementComplete(achievementID))
            {
                bool bReported = false;

                // On success, the callback reloads the achievement list so that later cache
                // lookups see the new progress.
                Social.ReportProgress(achievementID, progressCompleted, (bool result) =>
                {
                    if (result)
                    {
                        bReported = true;
                        LoadAchievements();
                        Debug.Log("Successfully reported progress");
                    }
                    else
                    {
                        bReported = false;
                        Debug.Log("Failed to report progress");
                    }
                });

                return bReported;
            }
            else
            {
                return true;
            }  
        }
        else
        {
            Debug.Log("ERROR: GameCenter user not authenticated");
            return false;
        }
    }

    /// <summary>
    /// 업적 초기화
    /// </summary>
    public void ResetAchievements()
    {
        GameCenterPlatform.ResetAllAchievements(ResetAchievementsHandler);
    }

    /// <summary>
    /// 업적 목록 불러오기
    /// </summary>
    private void LoadAchievements()
    {
        Social.LoadAchievements(ProcessLoadedAchievements);
    }

    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
        } else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    /// <summary>
    /// 로드한 업적 목록 처리
    /// </summary>
    /// <param name="achievements"></param>
    private void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        // The old list is dropped before the new one is checked, so an empty result leaves the
        // cache null rather than stale.
        if (this.achievements != null)
        {
            this.achievements = null;
        }

        // The cache is assigned only for a non-empty array.
        if (achievements.Length == 0)
            Debug.Log("Error: no achievements found");
        else
        {
            Debug.Log("Got " + achievements.Length + " achievements");
            this.achievements = achievements;
        }
    }

    /// <summary>
    /// 업적 완료 여부
    /// </summary>
    /// <param name="achievementID"></param>
    /// <returns></returns>
    private bool IsAchievementComplete(string achievementID)
    {
        // Linear search by ID. Both this method and GetAchievement return the "not found" answer
        // while the cache is null.
        if (achievements != null)
        {
            foreach (IAchievement achievement in achievements)
            {
                if (achievement.id == achievementID && achievement.completed)
                {
                    return true;
                }
            }
        }        

        return false;
    }

    /// <summary>
    /// 업적 조회
    /// </summary>
    /// <param name="achievementID"></param>
    /// <returns></returns>
    private IAchievement GetAchievement(string achievementID)
    {
        // Returns the first cached entry whose id matches, or null.
        if (achievements != null)
        {
            foreach (IAchievement achievement in achievements)
            {
                if (achievement.id == achievementID)
                {
                    return achievement;
                }
            }
        }
        

        return null;
    }
        
    /// <summary>
    /// 업적 초기화 처리
    /// </summary>
    private void ResetAchievementsHandler(bool status)
    {
        // On success, the cache is cleared and then reloaded from the platform. On failure, the
        // cache is left as it was.
        if (status)
        {
            if (achievements != null)
            {
                achievements = null;
            }

            LoadAchievements();

            Debug.Log("Achievements successfully resetted!");
        } 
        else
        {
            Debug.Log("Achievements reset failure!");
        }
    }

    /// <summary>
    /// Shared achievement cache. It is filled by ProcessLoadedAchievements, cleared by a reset, and
    /// read by IsAchievementComplete and GetAchievement.
    /// </summary>
    private IAchievement[] achievements;





    // ---------------------------------------------------------------------------------
    // -------------------------- MULTIPLAY ---------------------------------------------
    // ---------------------------------------------------------------------------------
    private void NetInit()
	{
        MemoryStream msReceive = new MemoryStream(this.recvBuffer, false);
        BinaryReader brReceive = new BinaryReader(msReceive);
	}
    
    /// <summary>
    /// Leaves any current room and clears the join flag before asking for an auto-matched
    /// two-player room.
    /// </summary>
    public void CreateQuickGame()
    {
        Debug.LogError("CreateQuickGame()");
        if (GameManager.isJoinRoom)
        {
            LeaveRoom();
        }
        
        GameManager.isJoinRoom = false;
        // Passes the static instance as the listener, so the Instance getter must have run first.
        // The other room calls below work the same way.
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(MinOpponents, MaxOpponents, GameVariant, GameCenterSingleton.instance);
    }

    public void CreateWithInvitationScreen()
    {
        PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(MinOpponents, MaxOpponents, GameVariant, GameCenterSingleton.instance);
    }
    
    public void AcceptFromInbox()
    {
        PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(GameCenterSingleton.instance);
    }
    
    public void AcceptInvitation(string invitationId)
    {
        PlayGamesPlatform.Instance.RealTime.AcceptInvitation(invitationId, GameCenterSingleton.instance);
    }

    void DeclineInvitation(string invitationId)
    {
        PlayGamesPlatform.Instance.RealTime.DeclineInvitation(invitationId);
    }
    
    /// <summary>
    /// Set by GetMyParticipantID. Sending results and filtering received messages both read it, so
    /// it must be set before either happens.
    /// </summary>
    Participant myParticipant;
    void InitUserInfo()
    {
        userParticipant.Clear();
    }

    /// <summary>
    /// Reads the local participant from the current room and records its ID and display name in the
    /// lobby. It is called after a room connects or an invitation is auto-accepted.
    /// </summary>
    public void GetMyParticipantID()
    {
        Debug.LogError("GetMyParticipantID()");
        myParticipant = PlayGamesPlatform.Instance.RealTime.GetSelf();
        GameManager.gameProcessor.lobby.SetMyInfo(myParticipant.ParticipantId, myParticipant.DisplayName);
        Debug.LogError("Social.localUser.id = " + Social.localUser.id);
        Debug.LogError("myParticipant = " + myParticipant);
    }

    public string GetUserId()
    {
        return Social.localUser.id;
    }

    /// <summary>
    /// Accumulates every participant seen across calls to GetPlayerList. InitUserInfo empties it.
    /// </summary>
    private List<Participant> userParticipant = new List<Participant>();
    /// <summary>
    /// Merges the room's connected participants into userParticipant by ParticipantId, adding only
    /// unseen IDs and never removing any. It returns early when the user isn't signed in.
    /// </summary>
    public void GetPlayerList()
    {
        Debug.LogError("GetPlayerList ()_1");
        if (!Social.localUser.authenticated) return;
        bool bAtLeastOneNewGuy = false;

        List<Participant> tempParticipantList = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();

        // Nested scan: each connected participant is compared with every stored one, and it is
        // appended only if no ID matches.
        for (int i = 0; i < tempParticipantList.Count; i++)
        {
            bool isJoin = false;
            for (int j = 0; j < userParticipant.Count; j++)
            {
                if (tempParticipantList[i].ParticipantId == userParticipant[j].ParticipantId)
                {
                    isJoin = true;
                    break;
                }
            }

            if (!isJoin)
            {
                bAtLeastOneNewGuy = true;
                userParticipant.Add(tempParticipantList[i]);
            }
        }

        Debug.LogError("GetPlayerList ()_2");
        for (int i = 0; i < userParticipant.Count; i++)
        {
            Debug.LogError(userParticipant[i].ParticipantId);
        }
    }

    /// <summary>
    /// Backing array for reliable messages. It is rewritten from offset 0 on each send.
    /// </summary>
    byte[] sendBuffer = new byte[1024];
    /// <summary>
    /// Builds a reliable message into sendBuffer and broadcasts it to all peers.
    /// OnRealTimeMessageReceived reads the fields in the same order.
    /// </summary>
    public void SendMessage(NetworkProtocol nProtocol) 
    {
        msSend = new MemoryStream(sendBuffer, true);
        bwSend = new BinaryWriter(msSend);

        // The ushort protocol tag always comes first, because the receiver switches on it.
        bwSend.Write((ushort)nProtocol);
        switch (nProtocol)
        {
            case NetworkProtocol.PlayerInfo:
                bwSend.Write((ushort)GameData.Instance.save.birdGroup);
                bwSend.Write((ushort)GameData.Instance.save.selectCureBird);
                bwSend.Write((ushort)GameData.Instance.save.selectInfectBird);

                string uId = string.Empty;
                string nickName = string.Empty;
                // Without a participant yet, empty strings are sent. BinaryWriter writes each
                // string with a length prefix, which ReadString on the other side consumes.
                if (myParticipant != null)
                {
                    uId = myParticipant.ParticipantId;
                    nickName = myParticipant.DisplayName;
                }
                
                // The ID written here is read back by the receiver and then replaced with the
                // sender ID.
                bwSend.Write(uId);
                bwSend.Write(nickName);
                break;
            // Three ushorts. Values above 65535 wrap, e.g. 70000 arrives as 4464.
            case NetworkProtocol.GameResult:
                bwSend.Write((ushort)GameData.Instance.gamePlay.infectNum);
                bwSend.Write((ushort)GameData.Instance.gamePlay.moveDistance);
                bwSend.Write((ushort)GameData.Instance.gamePlay.coin);

                // Stores this player's own result in the lobby too, and this requires
                // myParticipant to be set.
                GameManager.gameProcessor.lobby.SetUserResult(myParticipant.ParticipantId, GameData.Instance.gamePlay.infectNum, GameData.Instance.gamePlay.moveDistance, GameData.Instance.gamePlay.coin);
                break;
            default:
                break;
        }
        
        // Closing releases the writer and stream, but sendBuffer keeps the written bytes, because
        // it is the stream's backing array.
        bwSend.Close();
        msSend.Close();

        bool reliable = true;
        // The whole 1024-byte buffer is sent. Receivers read only the fields that the tag calls
        // for.
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(reliable, sendBuffer);
    }

    /// <summary>
    /// A separate buffer, so that position updates don't overwrite a reliable message being built
    /// in sendBuffer.
    /// </summary>
    byte[] sendPosBuffer = new byte[1024];
    /// <summary>
    /// Sends this player's position and running stats, unreliably, to every peer.
    /// </summary>
    public void SendMessageBirdPos(NetworkProtocol nProtocol, float x, float y, float z, int moveMeter) 
    {
        msSendPos = new MemoryStream(sendPosBuffer, true);
        bwSendPos = new BinaryWriter(msSendPos);

        // Layout: ushort tag, two floats, moveMeter as an int, then infectNum, moveDistance and
        // coin. The receiver reads these as two singles followed by four Int32 values.
        bwSendPos.Write((ushort)NetworkProtocol.BirdPos);
        bwSendPos.Write(y * GameManager.reverseGameScale);
        bwSendPos.Write(z);

        bwSendPos.Write(moveMeter);

        bwSendPos.Write(GameData.Instance.gamePlay.infectNum);
        bwSendPos.Write(GameData.Instance.gamePlay.moveDistance);
        bwSendPos.Write(GameData.Instance.gamePlay.coin);

        bwSendPos.Close();
        msSendPos.Close();

        // Unreliable delivery, so a position packet may be dropped or arrive out of order.
        bool reliable = false;
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(reliable, sendPosBuffer);
    }

    void CheckLeave()
    {
        GameManager.gameProcessor.lobby.LeaveOtherInPlay();
    }

    /// <summary>
    /// Stream and writer fields are replaced on each send, so each one holds only the most recent
    /// message.
    /// </summary>
    MemoryStream msSend = null;
    BinaryWriter bwSend;

    MemoryStream msSendPos = null;
    BinaryWriter bwSendPos;
    
    byte[] recvBuffer = new byte[1024];

    MemoryStream msReceive = null;
    BinaryReader brReceive;

    /// <summary>
    /// Last stats decoded from a peer's BirdPos or GameResult message, overwritten by each one.
    /// </summary>
    int infectNum;
    int moveDistance;
    int coin;

    /// <summary>
    /// Decodes one peer message by its leading tag and forwards the result to the lobby. Ready,
    /// GameStart and GamePlay are read but not acted on.
    /// </summary>
    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        // Echoes of this player's own messages are ignored. This line also needs myParticipant to
        // be set, or it throws.
        if (senderId == myParticipant.ParticipantId)
        {
            return;
        }

        msReceive = new MemoryStream(data, false);
        brReceive = new BinaryReader(msReceive);

        // Fields after the tag must be read in exactly the order SendMessage or SendMessageBirdPos
        // wrote them.
        NetworkProtocol nProtocol = (NetworkProtocol)brReceive.ReadUInt16();
        switch (nProtocol)
        {
            case NetworkProtocol.PlayerInfo:
                // A PlayerInfo from a peer cancels any pending Invoke of CheckLeave, so a waiting
                // lobby doesn't treat that peer as having left.
                if (IsInvoking("CheckLeave"))
                {
                    CancelInvoke("CheckLeave");
                }

	            int selectBirdGroup = brReceive.ReadUInt16();
                int selectCureBird = brReceive.ReadUInt16();
                int selectInfectBird = brReceive.ReadUInt16();
                string uId = brReceive.ReadString();
                // The ID in the payload is read only to move the stream past it, and the sender ID
                // from the platform is used instead.
                uId = senderId;
                string nickName = brReceive.ReadString();
                
                if (!GameManager.gameProcessor.lobby.IsJoinUser(uId))
                {
                    GameManager.gameProcessor.lobby.SetUserInfo(-1, uId, selectBirdGroup, selectCureBird, selectInfectBird, nickName);
                }
                break;
            case NetworkProtocol.Ready:
                break;
            case NetworkProtocol.GameStart:
                break;
            case NetworkProtocol.GamePlay:
                break;
            case NetworkProtocol.BirdPos:
                float x = brReceive.ReadSingle();
                float y = brReceive.ReadSingle();
                int moveMeter = brReceive.ReadInt32();
                infectNum = brReceive.ReadInt32();
                moveDistance = brReceive.ReadInt32();
                coin = brReceive.ReadInt32();

                // Positions are passed to the lobby only in multiplayer. The receive timer is
                // reset for every BirdPos either way.
                if (GameManager.isMultiPlay)
                {
                    GameManager.gameProcessor.lobby.SetUserPos(senderId, 0.0f, x, y, moveMeter, infectNum, moveDistance, coin);
                }

                // Resetting this timer on each position packet shows the lobby that the peer is
                // still sending.
                GameManager.gameProcessor.lobby.receiveCheckTime = 0;
                break;
            case NetworkProtocol.GameResult:
                infectNum = brReceive.ReadUInt16();
                moveDistance = brReceive.ReadUInt16();
                coin = brReceive.ReadUInt16();

                Debug.LogError("NetworkProtocol.GameResult - GameManager.gamePlayState = " + GameManager.gamePlayState);

                // If the lobby has no result for this player yet, this player's own result is sent
                // back, so both sides end up holding each other's scores.
                if (!GameManager.gameProcessor.lobby.IsResult(myParticipant.ParticipantId))
                {
                    SendMessage(NetworkProtocol.GameResult);
                }

                if (GameManager.isMultiPlay)
                {
                    // Moves to the multiplayer pre-result state unless the final Result state has
                    // already been reached.
                    if (GameManager.gamePlayState != GamePlayState.Result)
                    {
                        GameManager.gamePlayState = GamePlayState.PreResult_Multi;
                    }
                    
                    GameManager.gameProcessor.lobby.SetUserResult(senderId, infectNum, moveDistance, coin);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The resulting exit is reported through OnLeftRoom, which clears the join flag.
    /// </summary>
    public void LeaveRoom()
    {
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
    }

    Invitation mIncomingInvitation;

    public void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
    {
        // An auto-accepted invitation is taken, marks the room as joined and reads this player's
        // participant. Otherwise the lobby shows the invitation to the player.
        if (shouldAutoAccept)
        {
            AcceptInvitation(invitation.InvitationId);
            GameManager.isJoinRoom = true;
            GetMyParticipantID();
        }
        else
        {
            GameManager.gameProcessor.lobby.CallInvitation();
        }

        Debug.LogError("OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)");
        Debug.LogError("invitation - " + invitation + ", shouldAutoAccept - " + shouldAutoAccept);
    }

    /// <summary>
    /// Last setup percentage. OnRoomConnected reads it on failure to decide whether to show the
    /// decline popup.
    /// </summary>
    float mRoomSetupProgress = 0;
    public void OnRoomSetupProgress(float percent)
    {
        mRoomSetupProgress = percent;

        // Any value below 100 keeps the lobby in its waiting state.
        if (percent < 100.0f)
        {
            GameManager.gameProcessor.lobby.WaitInvitePlay();
        }
        
        Debug.LogError("OnRoomSetupProgress() - percent = " + percent);
    }

    /// <summary>
    /// On success, the room is marked as joined and in multiplayer, and the local participant is
    /// read. On failure, the room is left and the lobby is reset to its non-multiplayer state.
    /// </summary>
    public void OnRoomConnected(bool success)
    {
        Debug.LogError("OnRoomConnected() - 1 - success = " + success);
        Debug.LogError("OnRoomConnected() - 2");

        if (success)
        {
            GameManager.isJoinRoom = true;
            GameManager.isMultiPlay = true;

            GetMyParticipantID();

            Debug.LogError("OnRoomConnected() - in room success");
        }
        else
        {
            LeaveRoom();
            GameManager.gameProcessor.lobby.Init(false);

            // A failure after setup had partly progressed in invite mode is reported as a declined
            // invitation, e.g. progress 20 with MultiKind.Invite shows the popup, while progress 0
            // does not.
            if (mRoomSetupProgress > 0 && mRoomSetupProgress < 100 && GameManager.gameProcessor.lobby.selectMultiKind == Lobby.MultiKind.Invite)
            {
                ////// 초대 장소가 유효 하지 않은 - 취소(상대 떠났음)
                GameManager.gameProcessor.SetConfirmPopup(GameUtil.GetTextValue("multi_invite_decline"), PopupKind.General);
            }
            // Cleared so that the next room's setup starts from zero.
            mRoomSetupProgress = 0;
            
            Debug.LogError("OnRoomConnected() - in room failed");
        }
        
    }

    /// <summary>
    /// Called once the room has been exited, for example after LeaveRoom. It only clears the join
    /// flag.
    /// </summary>
    public void OnLeftRoom()
    {
        GameManager.isJoinRoom = false;
        Debug.LogError("OnLeftRoom()");
    }

    
    public void OnPeersConnected(string[] peers)
    {
        Debug.LogError("OnPeersConnected(string[] peers)");
        for (int i = 0; i < peers.Length; i++)
        {
            Debug.LogError("peers[" + i + "] = " + peers[i]);
        }
    }

    /// <summary>
    /// Each disconnected peer ID is removed from the lobby, in the order the platform lists them.
    /// </summary>
    public void OnPeersDisconnected(string[] peers)
    {
        Debug.LogError("OnPeersDisconnected(string[] peers)");
        for (int i = 0; i < peers.Length; i++)
        {
            GameManager.gameProcessor.lobby.LeaveUser(peers[i]);
            Debug.LogError("peers[" + i + "] = " + peers[i]);
        }
    }
}
