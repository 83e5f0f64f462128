/*
 * Keeps the player's persistent progress and economy: coins, hearts with a timed refill, booster
 * counts, a launch count, and score and stars per level. One instance survives scene loads. Start
 * loads stats and then either the saved level list or generated test progress. Each change is
 * written at once to binary files under the persistent data path, and loading goes through a
 * binder that limits which types those files may name. Hearts cap at five; below that, a repeating
 * one-second timer counts down to _nextHeartTime and adds a heart each time the deadline passes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// Snapshot written to st.dat. GameDataController copies its working fields into it before saving
/// and out of it after loading.
/// </summary>
[Serializable]
public class StatsData
{
	public int coinsCount {get;set;}
	public int heartsCount {get;set;}
	public DateTime nextHeartTime {get;set;}
	public List<int> boostersCounts=new List<int>();
}

sealed class SaveDataBinder : SerializationBinder
{
	/// <summary>
	/// Resolves each type named in the stream and throws SerializationException for any type it
	/// cannot find or that isAllowed rejects, which stops the whole load.
	/// </summary>
	public override Type BindToType(string assemblyName, string typeName)
	{
		Type type=Type.GetType(typeName+", "+assemblyName);
		
		if (type==null || !isAllowed(type)) {
			throw new SerializationException("Unexpected type in save data: "+typeName);
		}
		
		return type;
	}
	
	/// <summary>
	/// Accepts primitives, string, DateTime and any type from this game's assembly, plus arrays and
	/// List&lt;T&gt; whose element types pass this same check in turn.
	/// </summary>
	private static bool isAllowed(Type type)
	{
		if (type.IsArray) {
			return isAllowed(type.GetElementType());
		}
		
		if (type.IsPrimitive || type==typeof(string) || type==typeof(DateTime) || type.Assembly==typeof(StatsData).Assembly) {
			return true;
		}
		
		if (type.IsGenericType && type.GetGenericTypeDefinition()==typeof(List<>)) {
			return type.GetGenericArguments().All(isAllowed);
		}
		
		return false;
	}
}

public class GameDataController : MonoBehaviour {

	[HideInInspector]
	public bool musicOff;
	[HideInInspector]
	public bool soundsOff;
	
	public bool test;
	
	public int testLevelCount;
	
	public int heartsSpawnMinutes;
	
	public int heartCost=70;
	
	private StatsData _statsData;
	
	public int launchesCount {get;set;}
	
	public int curLevel {get;set;}
	public int selectedLevel {get;set;}
	
	public bool newLevelUnlocked{get;set;}
	
	private int _coinsCount;

	private int _heartsCount;
	
	private List <int> _boostersCounts=new List<int>();

	//TIMER
	private DateTime _nextHeartTime;
	
	/// <summary>
	/// Remaining time to the next heart. TimeSpan.Zero means no countdown is running, and
	/// checkForHeartTimer uses that to decide whether to set a fresh deadline.
	/// </summary>
	public TimeSpan timeToNextHeart;
	
	private List <LevelProgressData> levelsProgressLIst=new List<LevelProgressData>();
	
	private static GameDataController _instance;
	public static GameDataController instance
	{
		get {return _instance;}
	}
	
	private void Awake()
	{
		_instance=this;
		DontDestroyOnLoad(gameObject);
	}
	
	private void Start ()
	{
		_statsData=new StatsData();
		
		timeToNextHeart=TimeSpan.Zero;
		
		newLevelUnlocked=false;
		
		loadStats();
		
		if (!test) {
			loadLevelsProgress();
		}
		else {
			loadTestProgress();
		}
		
		checkLauncesCount();
	}
	
	/// <summary>
	/// Counts this launch in PlayerPrefs: the first run stores 1, and later runs read the value,
	/// add one and write it back.
	/// </summary>
	private void checkLauncesCount ()
	{
		if (PlayerPrefs.HasKey("lauchesCount")){
			
			launchesCount=PlayerPrefs.GetInt("lauchesCount");
			
			launchesCount++;
			
			PlayerPrefs.SetInt("lauchesCount",launchesCount);
		}
		else {
			
			launchesCount=1;
			
			PlayerPrefs.SetInt("lauchesCount",launchesCount);
		}
	}
	
	public void addLaunchesCount()
	{
		launchesCount++;
		PlayerPrefs.SetInt("lauchesCount",launchesCount);
	}
	
	public void addCompletedLevel(int levelIndex,int score,int stars)
	{
		// An existing entry only raises its best score and stars. It is found by levelIndex but
		// updated at position levelIndex-1, so entries are expected in level order starting from
		// 1.
		if (levelsProgressLIst.Find(x=>x.levelIndex==levelIndex)!=null) {
			
			if (levelsProgressLIst[levelIndex-1].score<score) {
				levelsProgressLIst[levelIndex-1].score=score;
			}
			
			if (levelsProgressLIst[levelIndex-1].stars<stars) {
				
				levelsProgressLIst[levelIndex-1].stars=stars;
			}
		}
		else {
			
			newLevelUnlocked=true;
			
			LevelProgressData d=new LevelProgressData();
			d.levelIndex=levelIndex;
			d.score=score;
			d.stars=stars;
			
			levelsProgressLIst.Add(d);
		}
		                      
		saveLevelsProgress();
	}
	
	public int getStarsCountForLevel(int level)
	{
		return levelsProgressLIst[level-1].stars;
	}
	
	private void saveLevelsProgress ()
	{
		
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create (Application.persistentDataPath+"/pld.dat"); 
		bf.Serialize(file, levelsProgressLIst);
		file.Close();
		
		// Reloading after the write also recomputes curLevel from the saved list.
		reloadLeveslProgressData();
	}
	
	public void reloadLeveslProgressData()
	{
		levelsProgressLIst.Clear();
		loadLevelsProgress();
	}
	
	public void loadLevelsProgress ()
	{
		
		if (File.Exists(Application.persistentDataPath+"/pld.dat")) {
			
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder=new SaveDataBinder();
			FileStream file = File.Open (Application.persistentDataPath+"/pld.dat", FileMode.Open);
			levelsProgressLIst = (List<LevelProgressData>)bf.Deserialize (file);
			file.Close();
			
			// curLevel is the level after the last stored entry; for example, entries up to level
			// 7 give 8.
			curLevel=levelsProgressLIst[levelsProgressLIst.Count-1].levelIndex+1;
		}
		else {
			curLevel=1;
		}
	}
	
	private void loadTestProgress ()
	{
		// Fills levels 1 to testLevelCount-1 with 3 stars and score 10 and opens testLevelCount;
		// for example, 4 gives entries 1 to 3 and curLevel 4. Nothing is saved.
		curLevel=testLevelCount;
		
		for (int i=1;i<testLevelCount;i++) {
			LevelProgressData d=new LevelProgressData();
			
			d.stars=3;
			d.score=10;
			d.levelIndex=i;
			
			levelsProgressLIst.Add(d);
		}
	}
	
	private void saveStats ()
	{
		
		BinaryFormatter bf = new BinaryFormatter();
		
		FileStream file = File.Create (Application.persistentDataPath+"/st.dat"); 
		
		_statsData.coinsCount=_coinsCount;
		_statsData.heartsCount=_heartsCount;
		_statsData.nextHeartTime=_nextHeartTime;
		_statsData.boostersCounts.Clear();
		_statsData.boostersCounts.AddRange(_boostersCounts);
		
		bf.Serialize(file, _statsData);
		
		file.Close();
	}
	
	/// <summary>
	/// Restores stats, then adds hearts earned while the game was closed. With 2 hearts, a deadline
	/// 25 minutes ago and 20-minute spawns, one heart is added and the deadline moves to 5 minutes
	/// ago. A second heart moves it to 15 minutes ahead, and then the countdown resumes with 15
	/// minutes left.
	/// </summary>
	private void loadStats ()
	{
		
		if (File.Exists(Application.persistentDataPath+"/st.dat")) {
			
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder=new SaveDataBinder();
			
			FileStream file = File.Open (Application.persistentDataPath+"/st.dat", FileMode.Open);
			
			_statsData = (StatsData)bf.Deserialize (file);
			
			file.Close();
			
			_coinsCount=_statsData.coinsCount;
			_heartsCount=_statsData.heartsCount;
			_nextHeartTime=_statsData.nextHeartTime;
			_boostersCounts.AddRange(_statsData.boostersCounts);
			
			if (_heartsCount<5) {
				if (_nextHeartTime<=DateTime.Now) {
					
					for (int i=_heartsCount;i<5;i++) {
						
						if (_nextHeartTime<=DateTime.Now) {
							_nextHeartTime=_nextHeartTime.AddMinutes(heartsSpawnMinutes);
							addHeart(false);
						}
						else {
							
							timeToNextHeart=_nextHeartTime.Subtract(DateTime.Now);
							
							checkForHeartTimer();
							
							break;
						}
					}
					
					if (_heartsCount<5) {
						timeToNextHeart=_nextHeartTime.Subtract(DateTime.Now);
						checkForHeartTimer();
					}
				}
				else {
					timeToNextHeart=_nextHeartTime.Subtract(DateTime.Now);
					checkForHeartTimer();
				}
			}
		}
		else {
			// On the first run there is no file, so the player gets 100 coins, five hearts and one
			// of each of six boosters, and these are saved at once.
			_coinsCount=100;
			_heartsCount=5;
			
			for (int i=0;i<6;i++) {
				_boostersCounts.Add(1);
			}
			
			saveStats();
		}
	}
	
	/// <summary>
	/// Booster types are 1-based, so type 1 reads index 0.
	/// </summary>
	public int getCountForBoosterType(int type)
	{
		return _boostersCounts[type-1];
	}
	
	public void reduceBoosterType (int type)
	{
		_boostersCounts[type-1]--;
		
		saveStats();
	}
	
	public void addBoosterTypeCount (int type)
	{
		_boostersCounts[type-1]++;
		
		saveStats();
	}
	
	public int getCoinsCount ()
	{
		return _coinsCount;
	}
	
	public void addCoins (int count)
	{
		_coinsCount+=count;
		
		if (Panel.instance!=null) {
			Panel.instance.updateCoinsCountLabel();
		}
		
		saveStats();
	}
	
	public void reduceCoins (int count)
	{
		_coinsCount-=count;
		
		if (Panel.instance!=null) {
			Panel.instance.updateCoinsCountLabel();
		}
		
		saveStats();
	}
	
	public int getHeartsCount ()
	{
		return _heartsCount;
	}
	
	public void addHeart (bool checkTimer)
	{
		_heartsCount++;
		
		if (Panel.instance!=null) {
			Panel.instance.updateHeartsCountLabel();
		}

		
		// When checkTimer is true, the countdown starts again if hearts are still below five.
		if (checkTimer) {
			checkForHeartTimer();
		}

		saveStats();
	}
	
	public void reduceHeart ()
	{
		// Test mode never spends hearts.
		if (!test) {
			_heartsCount--;
			
			if (Panel.instance!=null) {
				Panel.instance.updateHeartsCountLabel();
			}
			
			checkForHeartTimer();
			saveStats();
		}
	}
	
	/// <summary>
	/// Below five hearts this starts the one-second countdown. If none was running it first sets
	/// the deadline heartsSpawnMinutes from now; otherwise it keeps the loaded deadline. At five or
	/// more it stops the countdown.
	/// </summary>
	private void checkForHeartTimer ()
	{
		if (_heartsCount<5) {
			
			if (timeToNextHeart==TimeSpan.Zero) {
				_nextHeartTime=DateTime.Now;
				_nextHeartTime=_nextHeartTime.AddMinutes(heartsSpawnMinutes);
				InvokeRepeating("heartTimer",0.1f,1);
			}
			else {
				InvokeRepeating("heartTimer",0.1f,1);
			}

		}
		else {
			stopHeartTimer();
		}
	}
	
	private void heartTimer()
	{
		timeToNextHeart=_nextHeartTime.Subtract(DateTime.Now);
		
		// The countdown is cleared before addHeart, so checkForHeartTimer sees Zero and sets a
		// fresh deadline if hearts are still below five.
		if (_nextHeartTime<=DateTime.Now) {
			stopHeartTimer();
			addHeart(true);
		}
	}
	
	private void stopHeartTimer()
	{
		timeToNextHeart=TimeSpan.Zero;
		CancelInvoke("heartTimer");
	}
}
