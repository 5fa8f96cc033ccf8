/*
 * Singleton HUD canvas that shows and hides its content through Animator triggers and spawns
 * objects that fly between its marker transforms. On the first launch, or a launch treated as new,
 * it starts in the hidden state. Without a MonoInitializator, as when a scene is played directly,
 * the canvas is left as it is.
 */
using UnityEngine;

public class GameplayHUDCanvas : MonoBehaviour
{
	public static GameplayHUDCanvas instance;
	public Animator animatorComponent;
	public CanvasTravelingObjectSpawner travelingObjectSpawner;

	// points for traveling objects:
	public Transform leftBottomPoint;
	public Transform rightBottomPoint;

	public Transform leftMiddlePoint;
	public Transform leftTopPoint;
	public Transform rightMiddlePoint;
	public Transform rightTopPoint;
	public Transform middleTopPoint;

	public Transform centerPoint;

	public Transform staticTopMiddle;
	public Transform staticBottomMiddle;

	private void Awake()
	{
		Singleton();
		HideForFirstLaunch();
	}
	// -----------------------------------------------------------------------
	private void Singleton()
	{
		// Later instances leave instance on the first one and are not destroyed.
		if(instance == null)
		{
			instance = this;
		}
	}
	// -----------------------------------------------------------------------
	// hides canvas content if it's first launch of the game
	// if game is launched through editor - suppose it's the first launch too
	private void HideForFirstLaunch()
	{
		//return - needed for directly playing scenes in editor
		if(MonoInitializator.instance == null)
		{
			return;
		}

		switch(MonoInitializator.instance.statement)
		{
			case MonoEnumState.First:
			case MonoEnumState.NextAsNew:
				// HideUIInstant fires this same hidden trigger, while HideUI uses hide and ShowUI
				// uses unhide.
				animatorComponent.SetTrigger("hidden");
				break;
		}
	}
	// -----------------------------------------------------------------------
	public void ShowUI()
	{
		animatorComponent.SetTrigger("unhide");
	}
	// -----------------------------------------------------------------------
	public void HideUI()
	{
		animatorComponent.SetTrigger("hide");
	}

	public void HideUIInstant()
	{
		animatorComponent.SetTrigger("hidden");
	}
	// -----------------------------------------------------------------------
	public void SpawnTravelingObject(Transform _startPoint, Transform _endPoint, float _speed, GameObject travelingObject, Vector3 _curvedOffset)
	{
		// The spawner is shared: each call overwrites its start point, end point and prefab before
		// spawning, so these settings last only until the next call.
		travelingObjectSpawner.startPoint = _startPoint;
		travelingObjectSpawner.endPoint = _endPoint;
		travelingObjectSpawner.coinPrefab = travelingObject;
		travelingObjectSpawner.SpawnTravelingObject(_speed, Vector3.zero, Vector3.zero, _curvedOffset);
	}
	// -----------------------------------------------------------------------
	public void SetTravelingObjectOnFinishedDelegate(ICanvasTravelingObjectDelegate _delegate)
	{
		// Only one delegate is held at a time; setting a new one replaces the previous one.
		travelingObjectSpawner.onFinished = _delegate;
	}
}
