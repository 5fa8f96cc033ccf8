/*
 * Keyboard test harness: key 1 shows the referenced passable debrief, and Space hides it and stops
 * any reveal in progress.
 */
using UnityEngine;

public class DebriefPassableLite_TEST : MonoBehaviour
{
	public DebriefPassableLite debriefObject;

	// -----------------------------------------------------------------------
	private void Start()
	{
		
	}
	// -----------------------------------------------------------------------
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			debriefObject.Show();
		}

		if(Input.GetKeyDown(KeyCode.Space))
		{
			debriefObject.Hide();
		}
	}
}
