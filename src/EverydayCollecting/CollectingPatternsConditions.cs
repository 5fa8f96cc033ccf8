/*
 * Holds the per-level rule for collectable items. Items register as they start, and collecting any
 * one of them destroys every registered item. ShouldSpawnCollectingItem tells callers whether an
 * item may be placed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EverydayCollecting
{
    public class CollectingPatternsConditions : MonoBehaviour
    {
        public static CollectingPatternsConditions instance;

        public List<EverydayCollectableItem> createdItems;

        public int count = 0;
        private bool isItemCollected = false;
        
        /// <summary>
        /// AddComponent runs Awake at once, so the new rule is registered as instance before
        /// CreateRule returns.
        /// </summary>
        public static void CreateRule()
	    {                
            GameObject rule = new GameObject("EverydayCollectingRule");
            rule.AddComponent<CollectingPatternsConditions>();
        }

        public static void OnItemsCreated(EverydayCollectableItem _item)
	    {
            if (instance != null) 
	        {
                instance.createdItems.Add(_item);
                // Add item to list
	        }
        }

        public static void OnItemCollected()
	    {
            if (instance != null)
            {
                instance.isItemCollected = true;
                instance.DestroyAllItems();
            }
        }      

        /// <summary>
        /// Null entries are skipped, since listed items may already have been destroyed, and
        /// Unity's null check reports destroyed objects as null.
        /// </summary>
        private void DestroyAllItems()
	    {
            foreach(EverydayCollectableItem item in createdItems)
	        {
                if (item != null)
	            {
                    Destroy(item.gameObject);
	            }	
	        }
        }

        /// <summary>
        /// True while the challenge has nothing collected yet. After that, true only if no item was
        /// collected during this rule's life and Evaluate has been called at least once.
        /// </summary>
        public bool ShouldSpawnCollectingItem()
	    {
            if (CollectingChallenge.instance.ItemsCollected == 0)
            {
                return true;
            }

            if (isItemCollected == false && count > 0)
	        {
                return true;
	        }
            return false;
	    }        

        public void Evaluate()
	    {
            count += 1;
	    }

        private void Awake()
	    {
            Singleton();   
	    }

        private void Singleton()
	    {
            // Only the first rule sets up the list and count; a later one stays unregistered.
            if (instance == null) 
	        {
                instance = this;    
                count = 0;
                createdItems = new List<EverydayCollectableItem>();
	        }
	    }
    }    
}
