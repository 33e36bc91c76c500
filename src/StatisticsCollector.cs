/*
 * Stores the game's saved player data as flat keys in the pelsaNiaPlayerPrefs singleton, and nearly
 * every setter calls SavePrefs straight after writing. Most per-level keys are built by appending
 * level and pack to a prefix, so level 3 of pack 1 becomes "stat_level_record31". The instance
 * field current_pack picks the pack suffix for finish times, stars and next-level logic. getLevel,
 * getLevelSplit or getLevelTournament load current_pack from storage, so one of them must run
 * before those calls. Stars earned from levels go into one shared pool, which the unlock methods
 * spend from.
 */
using System.Text;

using UnityEngine;

public class StatisticsCollector :MonoBehaviour {
	/// <summary>
	/// Pack index (0, 1 or 2) used as the key suffix by saveFinish, saveUserStars, setLevelNext,
	/// setLevelNextSplit, isNextLevelAvailable and unlockNextLevel. It starts at 0 and is only
	/// loaded from storage by the getLevel family, so a fresh component works on pack 0 until one
	/// of those runs.
	/// </summary>
	public int current_pack = 0;
	
	/// <summary>
	/// Prefix for the best time per level; the full key is prefix + level + pack, and a stored 0
	/// means the level has no record yet.
	/// </summary>
	static string STAT_PREF_LEVEL_RECORD_TIME = "stat_level_record"; 
	static string STAT_PREF_INAIRTIME = "stat_inAirTime";
	static string STAT_PREF_FRONTWHEELIETIME = "stat_frontWheelieTime";
	static string STAT_PREF_BACKWHEELIETIME = "stat_backWheelieTime";
	static string STAT_PREF_INGAMETIME = "stat_inGameTime";
	
	/// <summary>
	/// Read with a default of 1, so a missing key means first launch; isFirstTimeStarted writes 0
	/// once it has seeded the starting unlocks.
	/// </summary>
	static string STAT_PREF_FIRST_STARTED = "stat_first_started";
	
	static string STAT_PREF_FRONTFLIP = "stat_frontFlip";
	static string STAT_PREF_BACKFLIP = "stat_backFlip";
	static string STAT_PREF_FINISH = "stat_finishCount";
	/// <summary>
	/// Set to 1 by saveFinish when the finish counter reaches 4 or 5; public so other classes can
	/// read or clear it.
	/// </summary>
	public static string STAT_PREF_NEEDRATE = "stat_time_to_rate";
	static string STAT_PREF_RESTART = "stat_restartCount";
	
	static string STAT_PREF_COINS = "stat_coinsCount";
	static string STAT_PREF_SECRETS = "stat_secretsCount";
	static string STAT_PREF_CRASHES = "stat_crashCount";
	/// <summary>
	/// The shared pool of stars: saveUserStars and addStar add to it, and the unlock methods
	/// subtract from it.
	/// </summary>
	static string STAT_PREF_STARS = "stat_fullCount";
	static string STAT_PREF_TICKETS = "stat_tickets";
	
	/// <summary>
	/// Wheel and helmet ownership flags are keyed as prefix + slot index; a value of 1 means owned.
	/// </summary>
	static string STAT_PREF_WHEEL_PREFIX = "stat_w_pr";
	static string STAT_PREF_HELMET_PREFIX =  "stat_h_pr";
	
	static string STAT_PREF_WHEELS_CURRENT = "stat_w_cur";
	static string STAT_PREF_HELMET_CURRENT = "stat_h_cur";
	static string STAT_PREF_COLOR_CURRENT = "stat_col_cur";
	
	/// <summary>
	/// Per-level best star count, keyed as prefix + level + pack; saveUserStars uses it so only
	/// improvements add to the pool.
	/// </summary>
	static string STAT_PREF_LEVEL_STARS_COUNT = "stat_level_stars";
	
	/// <summary>
	/// Level and pack chosen for normal play; the split and tournament pairs below keep separate
	/// selections so the modes don't overwrite each other.
	/// </summary>
	static string STAT_PREF_LEVEL_TO_PLAY = "stat_level_current";	
	static string STAT_PREF_PACK_TO_PLAY = "stat_level_current_pack";
	
	static string STAT_PREF_LEVEL_TO_PLAY_SPLIT = "stat_level_current_split";	
	static string STAT_PREF_PACK_TO_PLAY_SPLIT = "stat_level_current_pack_split";
	
	static string STAT_PREF_LEVEL_TO_PLAY_TOURNAMENT = "stat_level_current_tournament";	
	static string STAT_PREF_PACK_TO_PLAY_TOURNAMENT = "stat_level_current_pack_tournament";
	static string STAT_PREF_TOURNAMENT_ID = "stat_tournament_id";
	static string STAT_PREF_USER_ID = "stat_user_id";
	
	static string STAT_PREF_LEFT_HANDED = "stat_left_handed";
	
	static string STAT_PREF_SOUND = "stat_sound";
	static string STAT_PREF_SFX = "stat_sfx";
	
	/// <summary>
	/// Count of distinct levels finished per pack, keyed as prefix + pack; getLPackProgress turns
	/// it into a percentage.
	/// </summary>
	static string STAT_PREF_PACK_PROGRESS = "stat_pack_progress";
	
	/// <summary>
	/// One-shot flags set on leaving a game and consumed by isFromGame and isFromGameMulti.
	/// </summary>
	static string STAT_PREF_FROMGAME = "stat_from_game";
	static string STAT_PREF_FROMGAME_MULTI = "stat_from_game_multi";
	
	static string STAT_PREF_SHOWCASE = "stat_showcase";
	
	static string STAT_PREF_USEGAMESERVICE = "stat_use_game_service";
	
	public static string STAT_PREF_TOURNAMENT_INFO = "stat_tournament_info";
	public static string STAT_PREF_TOURNAMENT_DATA = "stat_tournament_data";
	
	/// <summary>
	/// Unlock flags keyed as prefix + level + pack, where 1 means playable; isFirstTimeStarted
	/// seeds levels 0 to 2 of pack 0.
	/// </summary>
	public static string STAT_PREF_CURRENT_LEVEL_UNLOCKED = "stat_level_unlocked";
	
	public static string STAT_PREF_USERNAME = "stat_username";
	
	
	/// <summary>
	/// Reads the flag and clears it if it was set, so only the first call after setFromGame returns
	/// true and later calls return false until it is set again.
	/// </summary>
	public bool isFromGame()
	{
		int i = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FROMGAME,0);
		if(i==0)
		{
			return false;
		}
		else
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_FROMGAME,0);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
			return true;
			
		}
		
	}
	
	
	/// <summary>
	/// Same read-and-clear as isFromGame, but for the multiplayer flag, which is kept under its own
	/// key so the two don't consume each other.
	/// </summary>
	public bool isFromGameMulti()
	{
		int i = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FROMGAME_MULTI,0);
		if(i==0)
		{
			return false;
		}
		else
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_FROMGAME_MULTI,0);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
			return true;
			
		}
		
	}
	
	public void setFromGame()
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_FROMGAME,1);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	public void setFromGameMulti()
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_FROMGAME_MULTI,1);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	/// <summary>
	/// Adds this session's time to the running total instead of replacing it; a negative argument
	/// would lower the total.
	/// </summary>
	public void saveInGameTime(float minGameTime)
	{
			
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetFloat(STAT_PREF_INGAMETIME,Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_INGAMETIME,0) +minGameTime);
			
			Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
				
	}
	
	
	/// <summary>
	/// Each timer is read, increased by the argument and written back, so all four values
	/// accumulate across sessions. One SavePrefs at the end persists the whole batch.
	/// </summary>
	public void saveTimers(float minAirTime, float mfrontWheelieTime, float mbackWheelieTime, float minGameTime)
	{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetFloat(STAT_PREF_INAIRTIME,Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_INAIRTIME,0) +minAirTime);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetFloat(STAT_PREF_FRONTWHEELIETIME,Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_FRONTWHEELIETIME,0) +mfrontWheelieTime);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetFloat(STAT_PREF_BACKWHEELIETIME,Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_BACKWHEELIETIME,0) +mbackWheelieTime);
			
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetFloat(STAT_PREF_INGAMETIME,Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_INGAMETIME,0) +minGameTime);
			
			Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
				
	}
	
	/// <summary>
	/// Adds the flip counts of a run to the lifetime totals; passing 0 for either leaves that total
	/// unchanged.
	/// </summary>
	public void saveFlips(int front, int back)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_FRONTFLIP,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FRONTFLIP,0) + front);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_BACKFLIP,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_BACKFLIP,0) + back);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	/// <summary>
	/// Records one completed run of a level in current_pack and returns true when its time becomes
	/// the stored best.
	/// </summary>
	public bool saveFinish(int level, float currentLevelPlayTime)
	{
		bool newRecord = false;
		// A stored time of 0 means this is the first finish of the level, so it is counted once
		// toward pack progress. The check runs before the time is written below; otherwise a first
		// finish would never count.
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_LEVEL_RECORD_TIME + level + "" + current_pack,0)==0)
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_PROGRESS + current_pack,
				Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_PACK_PROGRESS + current_pack,0)+ 1);
		}
		
		
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_FINISH,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FINISH,0) +1);
		// An existing record is replaced only by a strictly lower time. For example, a stored 42.5
		// with a run of 40.1 becomes 40.1 and returns true, while a run of 45.0 leaves 42.5 and
		// returns false.
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_LEVEL_RECORD_TIME + level + "" + current_pack,0) !=0 && Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_LEVEL_RECORD_TIME + level + "" + current_pack,0) > currentLevelPlayTime)
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetFloat(STAT_PREF_LEVEL_RECORD_TIME + level + "" + current_pack, currentLevelPlayTime);
			newRecord = true;
		}else if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_LEVEL_RECORD_TIME + level + "" + current_pack,0) == 0)
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetFloat(STAT_PREF_LEVEL_RECORD_TIME + level + "" + current_pack, currentLevelPlayTime);
			newRecord = true;
		}
		
		
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
		
		// The else-if chain grants at most one achievement per call, checking the highest
		// threshold first. At 49 or more finishes only the top one is requested, at 24 to 48 the
		// middle one, and at 4 to 23 the beginner one.
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FINISH,0)>=49)
		{
			Singleton<GameServicesSingleton>.Instance.UnlockAchivement(GlobalVar.achievementProfessionalRider);
		}
		else
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FINISH,0)>=24)
		{
			Singleton<GameServicesSingleton>.Instance.UnlockAchivement(GlobalVar.achievementMaster);
		}
		else
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FINISH,0)>=4)
		{
			Singleton<GameServicesSingleton>.Instance.UnlockAchivement(GlobalVar.achievementBeginner);
			
			// Only the 4th and 5th finishes set the rate flag, so later finishes leave it as it
			// is.
			if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FINISH,0)==4 || Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FINISH,0)==5)
			{
				Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_NEEDRATE,1);
			}
		}
		
		return newRecord;
	}
	
	/// <summary>
	/// Adds one to the lifetime restart counter.
	/// </summary>
	public void saveRestart()
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_RESTART,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_RESTART,0)+1);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	
	/// <summary>
	/// Adds the coins and secrets collected in a run to their totals; both are written before one
	/// save.
	/// </summary>
	public void saveCoinsSecrets(int coins, int secrets)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_COINS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_COINS,0) + coins);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_SECRETS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_SECRETS,0) + secrets);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	/// <summary>
	/// Counts a crash and saves before the threshold check, so the achievement test reads the
	/// updated count. From 149 crashes on, every crash requests the achievement again.
	/// </summary>
	public void saveCrash()
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CRASHES,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_CRASHES,0) +1);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
		
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_CRASHES,0)>=149)
		{
			Singleton<GameServicesSingleton>.Instance.UnlockAchivement(GlobalVar.achievementMrcrash);
		}
	}
	
	/// <summary>
	/// Returns the stored best time for the given level and pack, or 0 if the level was never
	/// finished. Unlike saveFinish, it takes the pack as an argument instead of using current_pack.
	/// </summary>
	public float getUserLevelRecord(int level,int pack)
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_LEVEL_RECORD_TIME+level+"" + pack,0);
	}
	
	public int getUserStars()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0);
	}
	
	/// <summary>
	/// Adds one star to the shared pool without touching any per-level star count.
	/// </summary>
	public static void addStar()
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_STARS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0) +1);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	/// <summary>
	/// Only improvements reach the pool. For example, a level stored at 1 star that now earns 3
	/// adds diff = 2 to the pool and stores 3. Earning 2 later changes nothing, because 3 is not
	/// below 2.
	/// </summary>
	public void saveUserStars(int stars, int level)
	{
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_LEVEL_STARS_COUNT+level+"" + this.current_pack,0) < stars)
		{
			int diff = stars - Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_LEVEL_STARS_COUNT + level+""+this.current_pack,0);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_STARS_COUNT+level+"" + this.current_pack,stars);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_STARS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0) + diff);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
		}
 	}
	
	/// <summary>
	/// Adds reward tickets to the ticket total; removeTickets subtracts from the same key.
	/// </summary>
	public void saveUserReward(int reward)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_TICKETS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_TICKETS,0) + reward);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	/// <summary>
	/// Besides returning the stored level, this loads the stored pack into current_pack, which
	/// later per-pack calls depend on.
	/// </summary>
	public int getLevel()
	{
		this.current_pack = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_PACK_TO_PLAY,0);
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_LEVEL_TO_PLAY,0);
	}
	/// <summary>
	/// Tournament version of getLevel: it also sets current_pack, here from the tournament pack
	/// key.
	/// </summary>
	public int getLevelTournament()
	{
		this.current_pack = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_PACK_TO_PLAY_TOURNAMENT,0);
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_LEVEL_TO_PLAY_TOURNAMENT,0);
	}
	
	/// <summary>
	/// Split-screen version of getLevel: it sets current_pack from the split pack key.
	/// </summary>
	public int getLevelSplit()
	{
		this.current_pack = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_PACK_TO_PLAY_SPLIT,0);
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_LEVEL_TO_PLAY_SPLIT,0);
	}
	
	/// <summary>
	/// Returns the in-memory field, which can differ from the stored pack until one of the getLevel
	/// methods has run.
	/// </summary>
	public int getCurrentPack()
	{
		return this.current_pack;
	}
	
	/// <summary>
	/// Reads the stored pack directly, so it works without an instance and ignores current_pack.
	/// </summary>
	public static int getCurrentPackStatic()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_PACK_TO_PLAY,0);
	}
	
	public static int getCurrentPackStaticSplit()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_PACK_TO_PLAY_SPLIT,0);
	}
	
	public static int getCurrentPackStaticTournament()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_PACK_TO_PLAY_TOURNAMENT,0);
	}
	
	
	public static int getCurrentLevelStatic()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_LEVEL_TO_PLAY,0);
	}
	
	public static int getCurrentLevelStaticSplit()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_LEVEL_TO_PLAY_SPLIT,0);
	}
	
	/// <summary>
	/// Changes only the stored pack; the stored level and current_pack stay as they are.
	/// </summary>
	public static void setCurrentPack(int pack)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY,pack);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	public static void setCurrentPackSplit(int pack)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY_SPLIT,pack);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	/// <summary>
	/// Writes pack and level together before one save, so the stored selection is never left half
	/// updated by this method.
	/// </summary>
	public void setLevel(int level, int pack)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY,pack);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_TO_PLAY,level);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	
	
	/// <summary>
	/// Stores the tournament level, pack and both identifiers together; getTournamentID and
	/// getUserID read them back with 0 as the default.
	/// </summary>
	public void setLevelTournament(int level, int pack, int tid, int userid)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY_TOURNAMENT,pack);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_TO_PLAY_TOURNAMENT,level);
		
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_TOURNAMENT_ID,tid);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_USER_ID,userid);
		
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	public int getTournamentID()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_TOURNAMENT_ID,0);
	}
	
	public int getUserID()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_USER_ID,0);
	}
	
	/// <summary>
	/// Returns the stored name whenever the lookup is not null, and otherwise the device name Unity
	/// reports, so it never returns null itself.
	/// </summary>
	public string getUserName()
	{
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetString(STAT_PREF_USERNAME)!=null){
			return Singleton<pelsaNiaPlayerPrefs>.Instance.GetString(STAT_PREF_USERNAME);
		}
		else
		{
			return SystemInfo.deviceName;
		}
	}
	
	/// <summary>
	/// Same lookup as getUserName, but passes null through so callers can tell that no name was
	/// stored.
	/// </summary>
	public static string getUserNameOrNull()
	{
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetString(STAT_PREF_USERNAME)!=null){
			return Singleton<pelsaNiaPlayerPrefs>.Instance.GetString(STAT_PREF_USERNAME);
		}
		else
		{
			return null;
		}
	}
	
	public void setLevelSplit(int level, int pack)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY_SPLIT,pack);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_TO_PLAY_SPLIT,level);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	/// <summary>
	/// Moves the normal-play selection to the given level, advancing to the next pack when
	/// current_pack has no such index. It returns false only when the last pack overflows, and then
	/// the selection wraps to pack 0, level 0.
	/// </summary>
	public bool setLevelNext(int level)
	{
		switch(this.current_pack)
		{
			case 1:
				// A level index equal to or beyond the pack size does not exist, so play moves to
				// level 0 of pack 2. For example, with a pack size of 12, level 12 becomes pack 2,
				// level 0, while level 11 stays in pack 1.
				if(GlobalLevelVars.getPackSize(this.current_pack)<= level){
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY,2);
					Debug.Log("pack 2 not have level:" + level + " >pack3");
					level = 0;
				}
				else
				{
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY,1);
				}
				Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_TO_PLAY,level);
				Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
				return true;
			
			case 2:
				// Pack 2 is the last pack: running past its end stores pack 0, level 0 and returns
				// false, so the caller can tell that every pack has been played through.
				if(GlobalLevelVars.getPackSize(this.current_pack) <= level){
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY,0);
					Debug.Log("pack 3 not have level:" + level + " >Game finished all levels");
					level = 0;
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_TO_PLAY,level);
					Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
					return false;
				}
				else
				{
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY,2);
				}
				Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_TO_PLAY,level);
				Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
				return true;
			
			default:
				// Every pack value other than 1 and 2 takes this branch, so an out-of-range
				// current_pack is treated as pack 0 and overflows into pack 1.
				if(GlobalLevelVars.getPackSize(this.current_pack)<= level){
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY,1);
					Debug.Log("pack 1 not have level:" + level + " >pack2");
					level = 0;
				}
				else
				{
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY,0);
				}
				Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_TO_PLAY,level);
				Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
				return true;
		}
		
	}
	
	/// <summary>
	/// Same pack-advance and wrap rules as setLevelNext, but it writes only the split-screen keys.
	/// current_pack should come from getLevelSplit first.
	/// </summary>
	public bool setLevelNextSplit(int level)
	{
		switch(this.current_pack)
		{
			case 1:
				if(GlobalLevelVars.getPackSize(this.current_pack)<= level){
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY_SPLIT,2);
					Debug.Log("pack 2 not have level:" + level + " >pack3");
					level = 0;
				}
				else
				{
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY_SPLIT,1);
				}
				Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_TO_PLAY_SPLIT,level);
				Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
				return true;
			
			case 2:
				if(GlobalLevelVars.getPackSize(this.current_pack) <= level){
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY_SPLIT,0);
					Debug.Log("pack 3 not have level:" + level + " >Game finished all levels");
					level = 0;
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_TO_PLAY_SPLIT,level);
					Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
					return false;
				}
				else
				{
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY_SPLIT,2);
				}
				Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_TO_PLAY_SPLIT,level);
				Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
				return true;
			
			default:
				if(GlobalLevelVars.getPackSize(this.current_pack)<= level){
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY_SPLIT,1);
					Debug.Log("pack 1 not have level:" + level + " >pack2");
					level = 0;
				}
				else
				{
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_PACK_TO_PLAY_SPLIT,0);
				}
				Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEVEL_TO_PLAY_SPLIT,level);
				Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
				return true;
		}
		
	}
	
	/// <summary>
	/// Checks the unlock flag of the level after current. When current is the last index of its
	/// pack, it checks level 0 of the following pack instead, and pack 2 wraps to pack 0. Unlike
	/// setLevelNext, it measures pack size by the LevelNamesPack array lengths.
	/// </summary>
	public bool isNextLevelAvailable(int current)
	{
		int next = current+1;
		Debug.Log("Check:"+next);
		switch(this.current_pack)
		{
			case 1:
				// With current_pack 1, the size comes from LevelNamesPack2, so pack index n is
				// sized by LevelNamesPack(n+1).
				if(GlobalLevelVars.LevelNamesPack2.Length <= next)
				{
					next=0;
					if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 2,0)==1)
					{
						
						return true;
					}
					return false;
				}
				else
				{
					if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 1,0)==1)
					{
						return true;
					}
					return false;
				}
			case 2:
				if(GlobalLevelVars.LevelNamesPack3.Length <= next)
				{
					next=0;
					if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 0,0)==1)
					{
						return true;
					}
					return false;
				}
				else
				{
					if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 2,0)==1)
					{
						return true;
					}
					return false;
				}
			default:
				
				// For example, if LevelNamesPack1 has 10 names and current is 9, next is 10, which
				// is past the end, so the answer comes from the flag for level 0 of pack 1.
				if(GlobalLevelVars.LevelNamesPack1.Length <= next)
				{
					Debug.Log("go to pack 2 for next level");
					next = 0;
					if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 1,0)==1)
					{
						return true;
					}
					return false;
				}
				else
				{
					Debug.Log("checking pack 1");
					Debug.Log("pack 0");
					if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 0,0)==1)
					{
						Debug.Log("unlocked");
						return true;
					}
					Debug.Log("locked");
					return false;
				}
		}
		
	}
	
	/// <summary>
	/// Spends stars from the shared pool to unlock the level after curLevel in current_pack. It
	/// returns false without changing anything when the pool is empty or too small for the price.
	/// </summary>
	public bool unlockNextLevel(int curLevel)
	{
	
		int next = curLevel+1;
		Debug.Log("unlock:"+next);
		int stars = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0);
		// This early check covers the 1-star price of pack 0; the higher prices of packs 1 and 2
		// are checked again inside each case.
		if(stars>0)
		{
			
			switch(this.current_pack)
			{	
				case 1:
					// Unlocking past the end of pack 1 costs 3 stars and unlocks level 0 of pack
					// 2; a level inside pack 1 costs 2.
					if(GlobalLevelVars.LevelNamesPack2.Length <= next)
					{
						if(stars<3)
						{
							return false;
						}
						next=0;
						// The pool is read again instead of using the local copy; both hold the
						// same number at this point, since nothing was written in between.
						Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_STARS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0)-3);
						Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 2,1);
					}
					else
					{
						if(stars<2)
						{
							return false;
						}
						Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_STARS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0)-2);
						Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 1,1);
					}
				break;
				case 2:
					// Past the end of pack 2, only the flag for level 0 of pack 3 is written, and
					// no stars are spent; a level inside pack 2 costs 3.
					if(GlobalLevelVars.LevelNamesPack3.Length <= next)
					{
						next=0;
						Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 3,1);
					}
					else
					{
						if(stars<3)
						{
							return false;
						}
						Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_STARS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0)-3);
						Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 2,1);
					}
				break;
				default:
				
					Debug.Log("unlock: pack 0, lenth" +GlobalLevelVars.LevelNamesPack1.Length);
					// Crossing from pack 0 into pack 1 costs 2 stars, the pack 1 price. A level
					// inside pack 0 costs 1, which the stars > 0 check above already guarantees.
					if(GlobalLevelVars.LevelNamesPack1.Length <= next)
					{
						if(stars<2)
						{
							return false;
						}
						next = 0;
						Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_STARS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0)-2);
						Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 1,1);
					}
					else
					{
						Debug.Log("unlock:");
						Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_STARS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0)-1);
						Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + next + "" + 0,1);
					}
				break;
			}
			
			// A single save covers both the star deduction and the unlock flag, so the two are
			// stored together.
			Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
			return true;
					
		}
		else
			return false;
		
	}
	
	/// <summary>
	/// Any non-zero stored value counts as left-handed; the default of 0 means right-handed.
	/// </summary>
	public static bool isLeftHanded()
	{
		int lh = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_LEFT_HANDED,0);
		
		if(lh==0)
		{
			return false;
		}
		else 
			return true;
	}
	
	
	/// <summary>
	/// Music defaults to on (1) when the key is missing, and only an exact 0 turns it off.
	/// </summary>
	public static bool isMusicEnabled()
	{
		int music = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_SOUND,1);
		
		if(music==0)
		{
			return false;
		}
		else 
			return true;
	}
	
	/// <summary>
	/// Sound effects also default to on; their key is separate from the music key, so the two
	/// toggles don't affect each other.
	/// </summary>
	public static bool isSfxEnabled()
	{
		int sfx = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_SFX,1);
		
		if(sfx==0)
		{
			return false;
		}
		else 
			return true;
	}
	
	public static void setMusicEnabled(bool value)
	{
		if(value) 
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_SOUND,1);
		else
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_SOUND,0);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	public static void setSfXEnabled(bool value)
	{
		if(value)
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_SFX,1);
		else
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_SFX,0);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	/// <summary>
	/// Flips the stored handedness and returns the new state: true means it is now left-handed.
	/// </summary>
	public static bool changeLeftHanded()
	{
		
		int lh = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_LEFT_HANDED,0);
		if(lh ==0)
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEFT_HANDED,1);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
			return true;
		}
		else
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEFT_HANDED,0);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
			return false;
		}
	}
	
	/// <summary>
	/// Stores the raw integer, so any non-zero value makes isLeftHanded return true.
	/// </summary>
	public static void setLeftHanded(int value)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_LEFT_HANDED,value);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	/// <summary>
	/// Returns true only on the first call after install or after resetProgress, because it writes
	/// 0 to the first-start key at once. That run unlocks levels 0 to 2 of pack 0 and marks wheel
	/// and helmet slot 0 as owned.
	/// </summary>
	public static bool isFirstTimeStarted()
	{
		int fi = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FIRST_STARTED,1);
		
		if(fi==1)
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_FIRST_STARTED,0);
			
			//unlock first pack, if new installed
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED+0+"" + 0,1);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED+1+"" + 0,1);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED+2+"" + 0,1);
			
			//unlock first standart wheel
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_WHEEL_PREFIX + 0 + "",1);
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_HELMET_PREFIX + 0 + "",1);
			
			Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
			return true;
		}
		else return false;
	}
	
	/// <summary>
	/// Returns the best star count saved for one level of a given pack, or 0 if it never earned
	/// any.
	/// </summary>
	public static int getLevelStars(int level, int pack)
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_LEVEL_STARS_COUNT + level + ""+pack,0);
	}
	
	public static int getUserStarsStatic()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0);
	}
	
	public static int getUserTicketsStatic()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_TICKETS,0);
	}
	
	/// <summary>
	/// Converts the count of distinct finished levels into a whole percent by integer division. For
	/// example, 5 finished out of 12 names gives 500 / 12 = 41. Zero or a negative count returns 0
	/// before any division is done.
	/// </summary>
	public static int getLPackProgress(int pack)
	{
		int done = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_PACK_PROGRESS + pack,0);
		if(done <= 0)
		{
			return 0;
		}
		// As in isNextLevelAvailable, pack n is sized by LevelNamesPack(n+1), and any unknown pack
		// falls back to the pack 0 size.
		switch(pack)
		{
			case 0:
				return (done*100)/GlobalLevelVars.LevelNamesPack1.Length;
			case 1:
				return (done*100)/GlobalLevelVars.LevelNamesPack2.Length;
			case 2:
				return (done*100)/GlobalLevelVars.LevelNamesPack3.Length;
			default:
				return (done*100)/GlobalLevelVars.LevelNamesPack1.Length;
			
		}
	}
	
	/// <summary>
	/// Unlocks one chosen level at the price of its pack: 1 star for pack 0, 2 for pack 1, 3 for
	/// pack 2. Unlike unlockNextLevel, there is no wrapping to another pack, and it never checks
	/// whether the level was already unlocked, so unlocking it again charges again.
	/// </summary>
	public static bool unlockLevel(int mlevel, int mpack)
	{
		Debug.Log("unlock level:"+mlevel+" pack:"+mpack);
		int stars = Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0);
		if(stars>0)
		{
			
			switch(mpack)
			{	
				case 1:
					if(stars<2)
					{
						return false;
					}
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_STARS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0)-2);
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + mlevel + "" + 1,1);
					
				break;
				case 2:
					
					if(stars<3)
					{
						return false;
					}
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_STARS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0)-3);
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + mlevel + "" + 2,1);
					
				break;
				// Every pack other than 1 and 2 is charged 1 star and gets the flag written with
				// pack suffix 0, whatever mpack was.
				default:
				
					Debug.Log("unlock: pack 0, lenth");
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_STARS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_STARS,0)-1);
					Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + mlevel + "" + 0,1);
				
				break;
			}
			
			Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
			return true;
					
		}
		else
			return false;
	}
	
	public static int getCoins()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_COINS,0);
	}
	
	public static int getSecrets()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_SECRETS,0);
	}
	
	/// <summary>
	/// Subtracts the price from the secrets total with no lower limit, so the caller must check the
	/// balance first; unlike most setters, it doesn't call SavePrefs itself.
	/// </summary>
	public static void removeSecrets(int price)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_SECRETS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_SECRETS,0) - price);
	}
	
	/// <summary>
	/// Subtracts tickets the same way as removeSecrets: there is no balance check and no SavePrefs
	/// call here.
	/// </summary>
	public static void removeTickets(int price)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_TICKETS,Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_TICKETS,0) - price);
	}
	
	public static int getCrashed()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_CRASHES,0);
	}
	
	public static int getFinished()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FINISH,0);
	}
	
	public static int getRestarted()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_RESTART,0);
	}
	
	public static float getAirTime()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_INAIRTIME,0);
	}
	
	public static float getBackWheelieTime()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_BACKWHEELIETIME,0);
	}
	
	public static float getFrontWheelieTime()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_FRONTWHEELIETIME,0);
	}
	
	public static int getBackFlips()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_BACKFLIP,0);
	}
	
	public static int getFrontFlips()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_FRONTFLIP,0);
	}
	
	public static float getInGameTime()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_INGAMETIME,0);
	}
	
	/// <summary>
	/// The showcase defaults to shown (1); any stored value other than exactly 1 means hidden.
	/// </summary>
	public static bool getShowcase()
	{
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_SHOWCASE,1)==1)
		{
			return true;
		}
		else
			return false;
	}
	
	public static void setShowCase(bool show)
	{
		if(show)
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_SHOWCASE,1);
		}
		else
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_SHOWCASE,0);
		}
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	
	/// <summary>
	/// DeleteAll clears every stored key, including settings, name and purchases. The call to
	/// isFirstTimeStarted then finds the first-start key missing and seeds the starting unlocks
	/// again.
	/// </summary>
	public static void resetProgress()
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.DeleteAll();
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
		isFirstTimeStarted();
	}
	
	/// <summary>
	/// The game service defaults to enabled; only a stored value of exactly 1 counts as enabled.
	/// </summary>
	public static bool getUseGameService()
	{
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_USEGAMESERVICE,1)==1)
		{
			return true;
		}
		else
			return false;
	}
	
	public static void setUseGameService(bool use)
	{
		if(use)
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_USEGAMESERVICE,1);
		}
		else
		{
			Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_USEGAMESERVICE,0);
		}
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	
	/// <summary>
	/// Only a stored 1 counts as unlocked; a missing key reads as 0, so the level is locked.
	/// </summary>
	public static bool isLevelUnLocked(int level, int pack)
	{
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_CURRENT_LEVEL_UNLOCKED + level + "" + pack,0)==1)
		{
			return true;
		}
		else
			return false;	
	}
	
	/// <summary>
	/// Picks the level path constant for a pack: 1 gives the medium path, 2 the hard path, and
	/// every other value the easy path.
	/// </summary>
	public static string getPackPath(int pack)
	{
		switch(pack)
		{
			case 1:
				return GlobalVar.MEDIUM_LEVELS;
			case 2:
				return GlobalVar.HARD_LEVELS;
			default:
				return GlobalVar.EASY_LEVELS;
			
		}
		
	}
	
	/// <summary>
	/// Returns true when the wheel in this slot still has to be bought. Slot 0 always returns
	/// false, even if its flag is missing, and any other slot returns false once its flag is 1.
	/// </summary>
	public static bool getWheel(int pos)
	{
		if(pos==0)
			return false;
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_WHEEL_PREFIX + pos + "",0)==1)
			return false;
		else 
			return true;
	}
	
	/// <summary>
	/// Same rule as getWheel for helmets: true means not yet owned, and slot 0 always counts as
	/// owned.
	/// </summary>
	public static bool getHelmet(int pos)
	{
		if(pos==0)
			return false;
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetInt(STAT_PREF_HELMET_PREFIX + pos + "",0)==1)
			return false;
		else 
			return true;
	}
	
	/// <summary>
	/// Marks the wheel slot as owned; it spends no currency itself, so charging is up to the
	/// caller.
	/// </summary>
	public static void buyWheel(int pos)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_WHEEL_PREFIX + pos + "",1);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	public static void buyHelmet(int pos)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetInt(STAT_PREF_HELMET_PREFIX + pos + "",1);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	public static void saveWheelsSprite(string sprite)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetString(STAT_PREF_WHEELS_CURRENT,sprite);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	public static void saveHelmetSprite(string sprite)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetString(STAT_PREF_HELMET_CURRENT,sprite);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	/// <summary>
	/// The bike colour is kept as one float; getBikeColor returns 0 until a colour is saved.
	/// </summary>
	public static void saveBikeColor(float color)
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.SetFloat(STAT_PREF_COLOR_CURRENT,color);
		Singleton<pelsaNiaPlayerPrefs>.Instance.SavePrefs();
	}
	
	/// <summary>
	/// Falls back to "Wheel1" when the stored lookup gives null, such as before any wheel was
	/// saved.
	/// </summary>
	public static string getWheelsSprite()
	{
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetString(STAT_PREF_WHEELS_CURRENT)!=null)
		{
			return Singleton<pelsaNiaPlayerPrefs>.Instance.GetString(STAT_PREF_WHEELS_CURRENT);
		}
		return "Wheel1";
	}
	
	/// <summary>
	/// Falls back to "h0" when no helmet sprite name has been stored.
	/// </summary>
	public static string getHelmetSprite()
	{
		if(Singleton<pelsaNiaPlayerPrefs>.Instance.GetString(STAT_PREF_HELMET_CURRENT)!=null)
		{
			return Singleton<pelsaNiaPlayerPrefs>.Instance.GetString(STAT_PREF_HELMET_CURRENT);
		}
		return "h0";
	}
	
	public static float getBikeColor()
	{
		return Singleton<pelsaNiaPlayerPrefs>.Instance.GetFloat(STAT_PREF_COLOR_CURRENT,0);
	}
}
