/*
 * Tracks when the daily reward is next due and which step of a five-step cycle (index 0 to 4)
 * comes next, backed by SerializableData. The constructor loads the saved time and index, creating
 * and saving a record if none loads. The reward is due once interval has elapsed since the saved
 * time. SaveData writes the current time and the advanced index.
 */
using UnityEngine;
using System;

namespace EverydayReward{

public class Conditions
{
	//sets the interval between the reward popups
	private TimeSpan interval;
	public TimeSpan Interval{
		set{ interval = value; }
		get{ return interval; }
	}

	//The time interval used for the first time, after that the "interval" is valid
	private TimeSpan firstTimeInterval;

	private DateTime cachedTimePoint;
	private int cachedIndex;

	public Conditions()
	{
		interval = new TimeSpan(15, 0, 0);
		firstTimeInterval = new TimeSpan(14, 57, 0);
		RequestSavedData();
	}

	#region DATA
	void RequestSavedData()
	{
		var data = SerializableData.Load();
		if(data == null){	//Data never saved or the file got deleted
			data = CreateNewData();
		}
		cachedTimePoint = data.LastTimePoint;
		cachedIndex = data.Index;
	}

	SerializableData CreateNewData()
	{
		var newData = new SerializableData();
		// The time is backdated so the first reward comes sooner. With a 15h interval and a 14h57m
		// backdate, the first reward is due 3 minutes after the first run.
		newData.LastTimePoint = DateTime.Now - firstTimeInterval;
		newData.Index = 0;
		SerializableData.Save(newData);
		return newData;
	}
	#endregion

	public bool IsTimeForReward()
	{
		if(GetRemainingTime() <= TimeSpan.Zero){
			return true;
		}
		return false;
	}

	public void SaveData()
	{
		var data = new SerializableData();
		data.LastTimePoint = DateTime.Now;
		cachedIndex++;
		// The index wraps after 4, giving 3 → 4 → 0. cachedTimePoint is not updated here, so this
		// instance still measures from the old time.
		if(cachedIndex > 4){
			cachedIndex = 0;
		}
		data.Index = cachedIndex;

		SerializableData.Save(data);
	}

	public TimeSpan GetRemainingTime(){
		// For example, last reward at 10:00 and now 20:00 gives 10h elapsed and 5h remaining. The
		// result goes negative once the reward is overdue.
		var elapsedTimeAfterReward = DateTime.Now - cachedTimePoint;
		var remainingTime = interval - elapsedTimeAfterReward;
		
		return remainingTime;
	}

	public int GetIndex()
	{
		return cachedIndex;
	}

	public override string ToString()
	{
		return string.Format("Reward Conditions: CachedTimePoint: {0}, CachedIndex: {1}, RemainingTime: {2}",
		cachedTimePoint.ToLongTimeString(), cachedIndex, GetRemainingTime());
	}
}
}
