/*
 * On each pattern initialization, asks CollectingPatternsConditions whether to spawn a collecting
 * item. If so, it places the item at a pivot defined in this object's local space. Evaluate is
 * called after the spawn check on every initialization, whether or not an item was spawned.
 * Nothing happens while no conditions instance exists.
 */
using UnityEngine;

namespace EverydayCollecting{

public class EverydayCollectingPatternBehaviour : AbstractPatternBehaviour
{
	public GameObject prefabOfCollectingItem;
	public Vector3 collectingItemPivot;
	bool isBehaviourEnabled;
	public bool enableGizmosDebugging;

	void Start()
	{
		CheckEverydayChallenge();
	}

	void CheckEverydayChallenge()
	{
		if(CollectingChallenge.instance != null) isBehaviourEnabled = true;
		else{
			isBehaviourEnabled = false;
		}
	}

	public override void OnEachInitialization()
	{
			if(CollectingPatternsConditions.instance != null){
				if(CollectingChallenge.instance != null && CollectingPatternsConditions.instance.ShouldSpawnCollectingItem()){
					SpawnCollectingItem();
				}
				
				// Because Evaluate runs after ShouldSpawnCollectingItem, the spawn decision uses
				// the state left by the previous evaluation.
				CollectingPatternsConditions.instance.Evaluate();
			}
	}

	Vector3 GetPivotPosition()
	{
		// The pivot is local, so the item follows the pattern's position, rotation and scale. The
		// gizmo draws at the same point.
		return transform.TransformPoint(collectingItemPivot);
	}

	void SpawnCollectingItem()
	{
		Instantiate(prefabOfCollectingItem, GetPivotPosition(), Quaternion.identity);
	}

	void OnDrawGizmos()
	{
		if(enableGizmosDebugging){
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(GetPivotPosition(), 0.5f);
		}
	}
}

}
