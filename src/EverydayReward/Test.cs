/*
 * Preview harness that configures the assigned popup for the chosen day with a five-minute
 * countdown.
 */
using UnityEngine;
using System;
namespace EverydayReward{

public class Test : MonoBehaviour
{
	public Popup popup;

	public int day;

	void Start()
	{
	 	popup.ConfigurePopup(day, new TimeSpan(0, 5, 0));	
	}
}

}
