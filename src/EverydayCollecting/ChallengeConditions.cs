/*
 * Records when the last collecting challenge was completed and reports whether 12 hours have
 * passed since then, persisting that time through EverydayCollectingData. UpdateFromData must run
 * before IsConditions or RemainingTime, since both measure from the loaded time.
 */
using UnityEngine;
using System;
using CylaLin;

namespace EverydayCollecting
{
    // Data serializing
    public class ChallengeConditions
    {
        private DateTime lastTimePoint;       
        private TimeSpan timeInterval = new TimeSpan(12, 0, 0);
        private TimeSpan firstTimeInterval = new TimeSpan(12, 0, 0);

        public DateTime LastTimePoint { get { return lastTimePoint; } }

        /// <summary>
        /// Stamps the current time both in the saved data and in memory, which restarts the 12-hour
        /// wait.
        /// </summary>
        public void Save()
        {
            EverydayCollectingData data = new EverydayCollectingData();
            data.LastTimePoint = DateTime.Now;
            lastTimePoint = DateTime.Now;
            EverydayCollectingData.Save(data);         
        }

        public bool IsConditions()
        {
            if (DateTime.Now - lastTimePoint > timeInterval)
            {
                return true;
            }
            return false;
        }

        public void UpdateFromData()
        {
            EverydayCollectingData collectingData = LoadOrCreateData();
            lastTimePoint = collectingData.LastTimePoint;
        }

        private EverydayCollectingData LoadOrCreateData()
        {
            EverydayCollectingData collectingData = EverydayCollectingData.Load();
            if (collectingData == null)
            {
                collectingData = CreateAndSaveNewData();
            }
            return collectingData;
        }

        // by default; Real challenge should avalaible by default
        private EverydayCollectingData CreateAndSaveNewData()
        {            
            EverydayCollectingData data = new EverydayCollectingData();
            // Back-dating the first record by the full interval makes the challenge available at
            // once, because slightly more than 12 hours have passed by the time IsConditions runs.
            data.LastTimePoint = DateTime.Now - firstTimeInterval;
            EverydayCollectingData.Save(data);               
            return data;
        }

        /// <summary>
        /// The result turns negative once the interval has passed. Example: after a completion at
        /// 08:00, at 19:00 this returns 1 hour.
        /// </summary>
        public TimeSpan RemainingTime()
        {
            TimeSpan passedTimeInterval = DateTime.Now - lastTimePoint;
            return timeInterval - passedTimeInterval;
        }
    }
}
