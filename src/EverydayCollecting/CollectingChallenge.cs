/*
 * Runs the daily collecting challenge, in which the player gathers five items across levels and a
 * new challenge opens 12 hours after the last completion. In Awake, a new component becomes the
 * persistent instance when the cooldown allows it; if an instance already exists, the newcomer
 * tells it that a level has loaded. On each such load, the instance either spawns the completion
 * popup or adds the HUD counter and a collecting rule for that level. Items report through
 * OnCollectItem, and OnChallengeComplete saves the time that starts the next cooldown.
 */
using UnityEngine;
using System;
using CylaLin;
using UnityEngine.SceneManagement;

namespace EverydayCollecting
{
    public class CollectingChallenge : MonoBehaviour
    {
        /// <summary>
        /// When set, the challenge counts as complete and is created whatever the cooldown.
        /// </summary>
        public bool DebugReward;
       
        public static CollectingChallenge instance;       
        
        public BoolParameter isChallengeEverytime;
                
        /// <summary>
        /// Set only on the component that passed the cooldown check; GetRemainingTime and
        /// OnChallengeComplete use it.
        /// </summary>
        private ChallengeConditions conditions;
                
        private int itemsToCollect = 5;
        public int ItemsToCollect { get { return itemsToCollect; } }

        private int itemsCollected = 0;
        public int ItemsCollected { get { return itemsCollected; } }        

        public GameObject UIlabelPrefab;
        public GameObject popupPrefab;
  
        /// <summary>
        /// The count is capped at the target: with 5 of 5 collected, another item leaves it at 5.
        /// </summary>
        public void OnCollectItem()
        {
            PlayCollectingSound();
            itemsCollected++;
            if (itemsCollected > itemsToCollect)
            {
                itemsCollected = itemsToCollect;
            }
        }            

        public bool IsChallengeComplete()
        {
            if (DebugReward) return true;

            if (itemsCollected >= itemsToCollect)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saving the current time restarts the 12-hour cooldown before the next challenge.
        /// </summary>
        public void OnChallengeComplete()
        {
            conditions.Save();            
        }       

        public void DestroyChallenge()
        {
            Destroy(this.gameObject);
        }
        
        public TimeSpan GetRemainingTime()
        {
            return conditions.RemainingTime();
        }

        private void Awake()
        {
            CheckConditions();
        }

        /// <summary>
        /// With no instance yet, the saved time is loaded and the cooldown checked; if it has not
        /// passed, the remaining time is logged and instance stays null. With an instance present,
        /// that instance handles the new level instead.
        /// </summary>
        private void CheckConditions()
        {
            if (IsAlreadyExist() == false)
            {
                conditions = new ChallengeConditions();
                conditions.UpdateFromData();
                bool isCreatedForTest = false;
                if (conditions.IsConditions() == true || DebugReward == true || isCreatedForTest == true)
                {
                    Singleton();
                }
                else 
                {
                    Debug.Log(conditions.RemainingTime().ToString() + " for next challenge");
                }
            }
            else
            {                
                instance.OnLevelLoadedEvent();
            }
        }

        private bool IsAlreadyExist()
        {
            if (instance != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The instance is kept across scene loads; the else branch destroys a second copy if one
        /// reaches this point.
        /// </summary>
        private void Singleton()
        {
            if (instance == null)
            {
                instance = this;
                OnLevelLoadedEvent();
                DontDestroyOnLoad(this.gameObject);
            }
            else
            {
                instance.OnLevelLoadedEvent();
                DestroyImmediate(this.gameObject);
            }

        }
        
        private void PlayCollectingSound()
        {
            AudioController.instance.Play("CollectingItem", 0);
        }

        private Sound _soundOnItemCollect;

        private void UpdateUI()
        {
            EverydayCollectingChallengeUI.instance.UpdateValue(itemsCollected, itemsToCollect, true);
        }

        /// <summary>
        /// Called on each level load while the challenge lives: a finished challenge shows the
        /// reward popup, otherwise the HUD counter and a rule are added.
        /// </summary>
        public void OnLevelLoadedEvent()
        {
            if (IsChallengeComplete()) Instantiate(popupPrefab);
            else ActionsOnArcadeLevelWasLoaded();
        }

        /// <summary>
        /// True when the active scene is the first scene of the endless sequence.
        /// </summary>
        private bool IsSceneIsArcadeLevel()
	{
            if (SceneManager.GetActiveScene().name == CylaLin.LevelsSequence.GetEndlessLevelsSequence()[0].sceneName)
	    {
                return true;
	    }
            return false;
	}        

        private void ActionsOnArcadeLevelWasLoaded()
	{
            InstantiateUIlabel();
            CreateRules();
	}		

        private void InstantiateUIlabel()
	{
            Transform leftTopCornerPoint = GameplayHUDCanvas.instance.leftTopPoint;

            Instantiate(UIlabelPrefab, leftTopCornerPoint);
	}     

        /// <summary>
        /// Creates the per-level rule only when none is registered.
        /// </summary>
        private void CreateRules()
	{
            if (CollectingPatternsConditions.instance == null) 
	    {
                CollectingPatternsConditions.CreateRule();
	    }
	}

        /// <summary>
        /// Fills the counter at once and refreshes the HUD when it exists.
        /// </summary>
        public void EditorCompleteChallenge()
	{
            PlayCollectingSound();
            itemsCollected = itemsToCollect;

            if (EverydayCollectingChallengeUI.instance != null)
            {
                EverydayCollectingChallengeUI.instance.UpdateValue();
            }
        }
    }
}
