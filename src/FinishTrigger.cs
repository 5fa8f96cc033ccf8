/*
 * Finish line for levels. The most recently awakened instance becomes FinishTrigger.instance. The
 * first collider of any kind to enter disables this trigger's box collider and reports
 * OnPlayerFinished to Handles when Handles exists.
 */
using UnityEngine;

public class FinishTrigger : MonoBehaviour
{
	public static FinishTrigger instance;

	public Transform pointOfParticles1;
	public Transform pointOfParticles2;
	public ParticleSystem confettiParticles;

	public void Confetti()
	{
		confettiParticles.gameObject.SetActive(true);
		confettiParticles.transform.position = pointOfParticles1.position;
		confettiParticles.Emit(20);

		confettiParticles.transform.position = pointOfParticles2.position;
		confettiParticles.Emit(20);
	}

	private void Awake()
	{
		FinishTrigger.instance = this;
	}

	void OnTriggerEnter(Collider _coll)
	{
		gameObject.GetComponent<BoxCollider>().enabled = false;
		
		if(CylaLin.Handles.instance != null)
		{
			CylaLin.Handles.instance.OnPlayerFinished();
		}
	}
}
