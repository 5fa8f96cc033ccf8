/*
 * Persists one DateTime for the collecting challenge in a file under persistentDataPath. The value
 * is split into integer fields by the setter and reassembled by the getter.
 */
using UnityEngine;
using System;

namespace EverydayCollecting{

[Serializable]
public class EverydayCollectingData
{
	private int _year;
	private int _month;
	private int _day;
	private int _hour;
	private int _minute;
	private int _second;
	private int _millisecond;

	public DateTime LastTimePoint
	{
		get
		{
			// Only fields down to milliseconds are kept, so finer ticks and the DateTimeKind are
			// lost on a round trip. If the setter was never called, all fields are 0, and the
			// constructor rejects year, month and day 0.
			return new DateTime(_year, _month, _day, _hour, _minute, _second, _millisecond);
		}
		set
		{
			_year = value.Year;
			_month = value.Month;
			_day = value.Day;
			_hour = value.Hour;
			_minute = value.Minute;
			_second = value.Second;
			_millisecond = value.Millisecond;
		}
	}

	private static string filename = "/ecc";
	public static EverydayCollectingData Load()
	{
		return CylaLin.Serializer.Deserialize<EverydayCollectingData>(Application.persistentDataPath + filename);
	}
	public static void Save(EverydayCollectingData _dataToSave)
	{
		CylaLin.Serializer.Serialize(_dataToSave, Application.persistentDataPath + filename);
	}

}

}
