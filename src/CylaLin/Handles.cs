/*
 * Ends a passable level. OnPlayerFinished marks the hero as not alive in GameplayData, makes the
 * character immortal, fires the finish confetti, leaves a PassableDebriefingMessage holding the
 * round's grade, and then instantiates the debrief prefab. The grade compares GameplayData's coins
 * with two thresholds, testing the best one first.
 */
using UnityEngine;

namespace CylaLin
{
    /// <summary>
    /// The passable level's finish: grades the round by the coins collected and opens the result
    /// screen.
    /// </summary>
    public class Handles : MonoBehaviour
    {
        public static Handles instance;

        [Header("Coins thresholds")]
        public int coinsForRegular;
        public int coinsForBest;

        [Header("Prefabs")]
        public GameObject prefabOfDebrief;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        public void OnPlayerFinished()
        {
            HeroPassive();
            FinishTrigger.instance.Confetti();
            // The message is created before the debrief prefab, so it already exists when the
            // debrief is instantiated.
            CreateDebriefingMessage();
            Instantiate(prefabOfDebrief);
        }

        void HeroPassive()
        {
            GameplayData.instance.isHeroAlive = false;
            if (AbstractPlayableCharacter.instance != null)
            {
                AbstractPlayableCharacter.instance.MakeImmortal();
            }
        }

        void CreateDebriefingMessage()
        {
            var _message = new GameObject("Passable debriefing message").AddComponent<PassableDebriefingMessage>();
            _message.coinsResult = GetRoundResult();
        }

        // Bad below the first threshold, Regular from it, Best from the second.
        PassableLevelResult GetRoundResult()
        {
            int coins = GameplayData.instance.GetCoins();
            // With coinsForRegular 10 and coinsForBest 20, 25 coins give Best, 15 give Regular and
            // 5 give Bad. Because Best is tested first, it wins whenever both thresholds are met.
            if (coins >= coinsForBest)
            {
                return PassableLevelResult.Best;
            }
            if (coins >= coinsForRegular)
            {
                return PassableLevelResult.Regular;
            }
            return PassableLevelResult.Bad;
        }
    }
}
