using UnityEngine;
using UnityEngine.Events;

namespace CylaLin.GameEvents
{
    /// <summary>
    /// Invokes its response each time its event is raised, while enabled.
    /// </summary>
    public class GameEventListener : MonoBehaviour
    {
        public GameEvent gameEvent;
        public UnityEvent response;

        void OnEnable()
        {
            if (gameEvent != null) gameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            if (gameEvent != null) gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised()
        {
            response.Invoke();
        }
    }
}
