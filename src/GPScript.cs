/*
 * Drives the leaderboard panel and floor achievements through the UM_GameServiceManager singleton.
 * Start loads the "ranking" board when the service is already connected. loadLeaderBoards either
 * reuses board data that is already present or subscribes OnLeaderBoardsLoaded and requests it.
 * Both paths end in UpdateBoardInfo, which fills five rows of labels and medals around the
 * player's rank. BoardToggle opens or closes the panel, or asks the service to connect.
 */
using UnityEngine;

public class GPScript : MonoBehaviour
{
	public GM _GM;
	/// <summary>
	/// The rank, name, score and medal arrays line up by index with the five rows written in
	/// UpdateBoardInfo, so each needs at least five elements.
	/// </summary>
	public UILabel[] _rankLabel=new UILabel[5];
	public UILabel[] _nameLabel=new UILabel[5];
	public UILabel[] _scoreLabel=new UILabel[5];
	public UISprite[] _medal=new UISprite[5];
	public int totalPlayer;
	/// <summary>
	/// These are the rank limits read by MedalCalcul, best medal first, and there must be at least
	/// five of them in ascending order.
	/// </summary>
	public int[] rankStandard;
	public TweenPosition _tp1;
	public UISprite _arrowSpr;
	
	/// <summary>
	/// Holds one flag per floor threshold in GoogleAchievement, in the same order as the else-if
	/// chain; 1 means that achievement was already sent.
	/// </summary>
	public int[] _unlockChk=new int[14];
	
	void Start ()
	{
		if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected)
		{
			loadLeaderBoards();
		}
	}
	
	public void GoogleAchievement()
	{	
		_GM.archiveData[0] = GameData.bestFloor;
		_GM.archiveData[1] = GameData.totalFloor;
		
		// The branches form an else-if chain, so at most one achievement is sent per call, lowest
		// unsent threshold first. A best floor of 120 sends "10f" on this call, then "50f" and
		// "100f" on the next two calls.
		if(_GM.archiveData[0]>=10&&_unlockChk[0]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("10f");
			_unlockChk[0]=1;
		}
		else if(_GM.archiveData[0]>=50&&_unlockChk[1]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("50f");
			_unlockChk[1]=1;
		}
		else if(_GM.archiveData[0]>=100&&_unlockChk[2]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("100f");
			_unlockChk[2]=1;
		}
		else if(_GM.archiveData[0]>=200&&_unlockChk[3]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("200f");
			_unlockChk[3]=1;
		}
		else if(_GM.archiveData[0]>=300&&_unlockChk[4]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("300f");
			_unlockChk[4]=1;
		}
		else if(_GM.archiveData[0]>=400&&_unlockChk[5]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("400f");
			_unlockChk[5]=1;
		}
		else if(_GM.archiveData[0]>=500&&_unlockChk[6]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("500f");
			_unlockChk[6]=1;
		}
		else if(_GM.archiveData[0]>=600&&_unlockChk[7]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("600f");
			_unlockChk[7]=1;
		}
		else if(_GM.archiveData[0]>=700&&_unlockChk[8]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("700f");
			_unlockChk[8]=1;
		}
		else if(_GM.archiveData[0]>=800&&_unlockChk[9]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("800f");
			_unlockChk[9]=1;
		}
		else if(_GM.archiveData[0]>=900&&_unlockChk[10]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("900f");
			_unlockChk[10]=1;
		}
		else if(_GM.archiveData[0]>=1000&&_unlockChk[11]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("1000f");
			_unlockChk[11]=1;
		}
		else if(_GM.archiveData[0]>=1100&&_unlockChk[12]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("1100f");
			_unlockChk[12]=1;
		}
		else if(_GM.archiveData[0]>=1200&&_unlockChk[13]==0)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("1200f");
			_unlockChk[13]=1;
		}
	}
	

	void loadLeaderBoards() {
		// A null current-player score means the board info is requested, and the table is filled
		// later from the callback.
		if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetLeaderboard("ranking").GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.PUBLIC) == null)
		{
			UM_GameServiceManager.ActionLeaderboardsInfoLoaded += OnLeaderBoardsLoaded;
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.LoadLeaderboardsInfo();
		} 
		else {
			loadedLeaderBoard = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetLeaderboard("ranking");
			UpdateBoardInfo();
		}
	}
	
	void OnLeaderBoardsLoaded(UM_Result result) {
		
		// Unsubscribing first stops the handler from running again on later loads. A failed result
		// or a missing board leaves the labels as they were.
		UM_GameServiceManager.ActionLeaderboardsInfoLoaded -= OnLeaderBoardsLoaded;
		if(result.IsSucceeded) {
			if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetLeaderboard("ranking") == null) {
				
				return;
			}
			loadedLeaderBoard = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetLeaderboard("ranking");
			
			UpdateBoardInfo();
			
		}
	}
	
	UM_Leaderboard loadedLeaderBoard;
	
	void UpdateBoardInfo() {

		// Asks for five scores centred on the player but does not wait for them; the rows below
		// are filled from whatever loadedLeaderBoard holds right now.
		SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.LoadPlayerCenteredScores("ranking", 5, UM_TimeSpan.ALL_TIME, UM_CollectionType.PUBLIC);
		
		if(loadedLeaderBoard != null) {
			
			int start = 0;
			UM_Score s = loadedLeaderBoard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.PUBLIC);
			if(s == null) {
				start = 1;
			} else {
				// Starts two ranks above the player so the player lands in the middle row, clamped
				// to rank 1 at the top. Rank 10 gives rows 8 to 12, and rank 2 gives rows 1 to 5.
				start = Mathf.Clamp(s.Rank-2, 1, (s.Rank)+2);
			}
			
			for(int i = 0; i < 5; i++) {
			
				UM_Score score = loadedLeaderBoard.GetScore(start + i,UM_TimeSpan.ALL_TIME, UM_CollectionType.PUBLIC);
				if(score != null) {
					_rankLabel[i].text = score.Rank.ToString("N0");
					_scoreLabel[i].text = score.LongScore.ToString ("N0");
					_nameLabel[i].text = score.Player.Name;
					MedalCalcul(i, score.Rank, totalPlayer);
				} else {
					_rankLabel[i].text = "-";
					_nameLabel[i].text = "-";
					_scoreLabel[i].text = "-";
					_medal[i].spriteName=string.Empty;
				}
				
			}
			
		} else {
			for(int i = 0; i < 5; i++) {
				_rankLabel[i].text = "EMPTY";
				_nameLabel[i].text = "EMPTY";
				_scoreLabel[i].text = "EMPTY";				
			}
		}
		
	}
	
	void MedalCalcul(int i, int _rank, int _total)
	{
		// The first limit the rank does not exceed picks the medal. With limits 10, 50, 100, 500
		// and 1000, rank 30 gets RankMedal_4 and rank 2000 gets RankMedal_0.
		if(_rank<=rankStandard[0])	_medal[i].spriteName="RankMedal_5";	
		else if(_rank<=rankStandard[1])	_medal[i].spriteName="RankMedal_4";
		else if(_rank<=rankStandard[2])	_medal[i].spriteName="RankMedal_3";
		else if(_rank<=rankStandard[3])	_medal[i].spriteName="RankMedal_2";
		else if(_rank<=rankStandard[4])	_medal[i].spriteName="RankMedal_1";
		else _medal[i].spriteName="RankMedal_0";
			
	}
	
	public void BoardToggle()
	{
		if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected)
		{
		// The arrow's flip doubles as the panel state. Horizontally means closed, so the board is
		// refreshed and the tween plays forward; Nothing means open, so the tween reverses. Any
		// other flip value does nothing.
		if(_arrowSpr.flip == UIBasicSprite.Flip.Horizontally)
		{
			_arrowSpr.flip=UIBasicSprite.Flip.Nothing;
			if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected) UpdateBoardInfo();
			_tp1.PlayForward();
		}
		else if(_arrowSpr.flip == UIBasicSprite.Flip.Nothing)
		{
			_arrowSpr.flip=UIBasicSprite.Flip.Horizontally;
			_tp1.PlayReverse();
		}
		}
		else SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
	}

}
