/*
 * Lazily creates one shared wrapper around the scene object named "EventSystem", so callers can
 * switch its EventSystem and CustomInputModule on or off together and ask whether the input module
 * is active. Both components are looked up once, on the first GetInstance call.
 */
using ElnoDex;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElnoDex
{
    public class EventSystemManager
    {
        private static EventSystemManager _instance;

        private EventSystem _eventSystem;
        private CustomInputModule _inputModule;

        private EventSystemManager()
        {
            // An active object with this exact name must exist when GetInstance first runs,
            // otherwise Find returns null and the next line throws.
            GameObject eventSystem = GameObject.Find("EventSystem");
            _eventSystem = eventSystem.GetComponent<EventSystem>();
            _inputModule = eventSystem.GetComponent<CustomInputModule>();
        }

        public static EventSystemManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new EventSystemManager();
            }

            return _instance;
        }

        public bool isEventSystemEnabled
        {
            get { return _eventSystem.enabled; }
            // Writing sets both components so they stay in step, while reading reports only the
            // EventSystem's flag.
            set
            {
                this._eventSystem.enabled = value;
                this._inputModule.enabled = value;
            }
        }
        
        public bool isCustomInputModuleActive
        {
            get { return this._inputModule.isActive; }
        }
    }
}
