/*
 * A collectable item for the daily challenge. It registers with the level's rule on Start. When
 * the character touches it, it plays its effects, sends a flying icon to the HUD counter, reports
 * the pickup and destroys itself.
 */
using UnityEngine;

namespace EverydayCollecting
{
    public class EverydayCollectableItem : MonoBehaviour
    {     
        public Transform objectPivot;
        public GameObject fragmentsPrefab;
        public GameObject travelingObject;        

        private void Start()
        {            
            AddItemToRuleList();
        }

        private void AddItemToRuleList()
	    {            
            CollectingPatternsConditions.OnItemsCreated(this);
	    }

        /// <summary>
        /// Stops a second touch from being handled before Destroy takes effect at the end of the
        /// frame.
        /// </summary>
        private bool isEnable = true;

        public void InteractWithCharacter()
        {
            if (isEnable)
            {                
                isEnable = false;
                Particles.instance.EmitCollectingItemParticles(objectPivot.position);
                InstantiateFragments();
                InstantiateTravelingObject();
                NotifyEverydayCollectingChallenge();
                
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// The challenge count rises before the flying icon lands, and the HUD catches up through
        /// the traveling object's finished callback. Reporting to the rule then destroys every
        /// other registered item.
        /// </summary>
        private void NotifyEverydayCollectingChallenge()
	{
            if (CollectingChallenge.instance != null)
            {
                CollectingChallenge.instance.OnCollectItem();
            }
            CollectingPatternsConditions.OnItemCollected();
	}        

        private void InstantiateFragments()
        {
            Instantiate(fragmentsPrefab, objectPivot.position, objectPivot.rotation);
        }

        private void InstantiateTravelingObject()
	{            
            GameplayHUDCanvas.instance.SetTravelingObjectOnFinishedDelegate(EverydayCollectingChallengeUI.instance.UpdateValue);
            GameplayHUDCanvas.instance.SpawnTravelingObject(transform, EverydayCollectingChallengeUI.instance.iconTransform, 1.5f, travelingObject, Vector3.zero);
	}
    }

    
}
