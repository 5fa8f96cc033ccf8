/*
 * Test harness that shows the debrief on Start and lets A show it again and D hide it from the
 * keyboard.
 */
using UnityEngine;

public class DebriefEndlessLite_TEST : MonoBehaviour
{
	public DebriefEndlessLite debrief;

	// -----------------------------------------------------------------------
	private void Start()
	{
		debrief.Show();
	}
	// -----------------------------------------------------------------------
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			debrief.Show();
		}
		if(Input.GetKeyDown(KeyCode.D))
		{
			debrief.Hide();
		}
	}
}
