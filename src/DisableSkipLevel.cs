/*
 * Its mere presence in a scene sets the static instance that makes the passable debrief withhold
 * the paid skip offer.
 */
using UnityEngine;

public class DisableSkipLevel : MonoBehaviour
{
	public static DisableSkipLevel instance;

	private void Awake()
	{
		Singleton();
	}
	// -----------------------------------------------------------------------
	private void Singleton()
	{
		if(DisableSkipLevel.instance == null)
		{
			DisableSkipLevel.instance = this;
		}
	}
}
