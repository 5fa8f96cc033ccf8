/*
 * Debug harness. Awake loads ChallengeConditions, logs its time point and remaining time, and
 * saves only when IsConditions holds. It then reloads and logs the time point again to show
 * whether the save changed it.
 */
using UnityEngine;
using System;

namespace EverydayCollecting{

public class Tester : MonoBehaviour
{
	void Awake()
	{
		var c = new ChallengeConditions();
		c.UpdateFromData();
		Print(c.LastTimePoint);
		if(c.IsConditions()){
			Debug.Log("Conditions");
			Debug.Log("remaining: "+c.RemainingTime());
			c.Save();
		}else{
			Debug.Log("NO Conditions!");
			Debug.Log("remaining: "+c.RemainingTime());
		}
		c.UpdateFromData();
		Print(c.LastTimePoint);
	}

	void Start()
	{

	}

	void Update()
	{
		
	}

	void Print(DateTime time)
	{
		Debug.Log(time.ToLongTimeString());
	}

}

}
