/*
 * Persistent store of per-run gameplay state; the first instance survives scene loads and later
 * copies destroy themselves. Score, coins and high score are kept as strings and parsed on read,
 * so unset or unparsable values read as 0. ResetValues starts a run: it zeroes taps and score,
 * revives the hero and, in endless mode with a level message, loads that level's saved high score.
 * When no save exists, it first creates and saves a record with high score "0".
 */
using System;
using UnityEngine;

public class GameplayData : MonoBehaviour
{
	public static GameplayData instance;
	private string score;
	private string coins;
	private string highscore;
	private string sceneName; // for debugging
	/// <summary>
	/// Starts at 0 until ResetGameSpeed or SetGameSpeed sets it; FPSCounter only measures while it
	/// is exactly 1.
	/// </summary>
	private float gameSpeed;

	public bool isHeroAlive;
	private DateTime _timeOfLastSlomo;

	private int collisionCount = 0;
	/// <summary>
	/// Starts at 0 and only decreases, so its value is minus the number of DecreaseAmountOfTaps
	/// calls since the last reset.
	/// </summary>
	int negativeAmountOfTaps;

	public int GetNegativeAmountOfTaps()
	{
		return negativeAmountOfTaps;
	}

	public string GetSceneName()
	{
		return sceneName;
	}

	public float GetGameSpeed()
	{
		return this.gameSpeed;
	}

	public void SetGameSpeed(float _value)
	{
		this.gameSpeed = _value;
	}

	public int GetScore()
	{
		int toInt = 0;
		// TryParse writes 0 on failure, so a null score before the first reset also gives 0.
		int.TryParse(score, out toInt);
		return toInt;
	}

	public string GetScoreAsString()
	{
		return score;
	}
	
	public int GetCoins()
	{
		int toInt = 0;
		int.TryParse(coins, out toInt);
		return toInt;
	}

	public int GetHighScore()
	{
		int toInt = 0;
		int.TryParse(highscore, out toInt);
		return toInt;
	}
	
	public string GetHighScoreAsString()
	{
		return highscore;
	}

	public int GetCollisionCount()
	{
		Debug.Log("GetCollisionCount");
		return collisionCount;
	}

	public void DecreaseAmountOfTaps()
	{
		negativeAmountOfTaps = negativeAmountOfTaps - 1;
	}

	public void SetScore(int _value)
	{
		this.score = _value.ToString();
	}

	public void SetCoins(int _value)
	{
		this.coins = _value.ToString();
	}

	public void SetHighScore(int _value)
	{
		highscore = _value.ToString();
	}


	public void SetCollisionCount(int _value)
	{
		this.collisionCount = _value;
	}

	private void Awake()
	{
		if(GameplayData.instance == null)
		{
			GameplayData.instance = this;
			DontDestroyOnLoad(this.gameObject);
		} else {
			DestroyImmediate(this.gameObject);
		}
	}
	
	private void Start()
	{
		SaveSceneNameForDebugBuild();
		// Backdating by one hour makes GetSlomoTimeSpan report at least an hour before slow motion
		// is first used.
		this._timeOfLastSlomo = DateTime.Now - new TimeSpan(1, 0, 0);
	}
	// -----------------------------------------------------------------------
	// for debugging purposes in release build
	private void SaveSceneNameForDebugBuild()
	{
		this.sceneName = Application.loadedLevelName;
	}
	// -----------------------------------------------------------------------
	private void LoadHighscore()
	{
		// endless mode handles the scores through serialization
		if(GameModeMessage.instance != null)
		{
			if(GameModeMessage.instance.currentGameMode == GameMode.Endless)
			{

				if(LevelSummaryMessage.instance != null)
				{
					EndlessLevelSerializableData endlessLevelData =
					EndlessLevelSerializableData.Load(LevelSummaryMessage.instance.summary.filename);

					// A missing save is treated as a first play: an unlocked record with high
					// score "0" is saved and used.
					if(endlessLevelData == null)
					{
						endlessLevelData = new EndlessLevelSerializableData();
						endlessLevelData.isUnlocked = true;
						endlessLevelData.highscore = "0";
						
						EndlessLevelSerializableData.Save(endlessLevelData, LevelSummaryMessage.instance.summary.filename);
					}

					highscore = endlessLevelData.highscore;
				}
			}
		}
	}
	// -----------------------------------------------------------------------
	public void ResetValues()
	{
		ResetAmountOfTaps();
		isHeroAlive = true;
		this.score = "0";
		
		LoadHighscore();
	}
	// -----------------------------------------------------------------------
	private void ResetAmountOfTaps()
	{
		negativeAmountOfTaps = 0;
	}
	// -----------------------------------------------------------------------
	public void ResetGameSpeed()
	{
		gameSpeed = 1;
	}
	// -----------------------------------------------------------------------
	public void SetSlomoLastUseTime()
	{
		_timeOfLastSlomo = DateTime.Now;
	}

	// -----------------------------------------------------------------------
	public TimeSpan GetSlomoTimeSpan()
	{
		return DateTime.Now - _timeOfLastSlomo;
	}
}
