/*
 * Persisted daily reward record: the last reward time, split into integer fields, and the cycle
 * index. It is stored in one file under persistentDataPath. Conditions treats a null result from
 * Load as having no saved data and creates a fresh record.
 */
using UnityEngine;
using System;

namespace EverydayReward{

[Serializable]
public class SerializableData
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
			// Finer ticks than milliseconds and the DateTimeKind are dropped, so a saved
			// DateTime.Now comes back as Unspecified.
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

	private int _index;
	public int Index{
		set{ _index = value; }
		get{ return _index; }
	}

	private static string filename = "/er";
	public static SerializableData Load()
	{
		return CylaLin.Serializer.Deserialize<SerializableData>(Application.persistentDataPath + filename);
	}
	public static void Save(SerializableData _dataToSave)
	{
		CylaLin.Serializer.Serialize(_dataToSave, Application.persistentDataPath + filename);
	}

	public override string ToString()
	{
		return string.Format("SerializableData: lastTimePoint: {0}, index: {1}", LastTimePoint, Index);
	}
}

}
