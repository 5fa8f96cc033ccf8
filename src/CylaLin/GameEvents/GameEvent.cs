using System.Collections.Generic;
using UnityEngine;

namespace CylaLin.GameEvents
{
    /// <summary>
    /// An event asset shared between objects; OnEvent calls every registered listener.
    /// </summary>
    public class GameEvent : ScriptableObject
    {
        private List<GameEventListener> listeners = new List<GameEventListener>();

        public void OnEvent()
        {
            // Backwards, so a listener may unregister while it responds.
            for (int i = listeners.Count - 1; i >= 0; i--)
            {
                listeners[i].OnEventRaised();
            }
        }

        public void RegisterListener(GameEventListener _listener)
        {
            listeners.Add(_listener);
        }

        public void UnregisterListener(GameEventListener _listener)
        {
            listeners.Remove(_listener);
        }
    }
}
