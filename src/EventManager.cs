/*
 * Holds every game and online-service event as a UnityEvent field. The fields are created with the
 * component, so listeners can be added at once, as BuildScene does right after AddComponent. Awake
 * publishes the component through the static Instance, which stays null until one Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts
{
    /// <summary>
    /// The game's event hub. Scripts reach it through the static instance, add listeners in Start
    /// and raise the events as things happen.
    /// </summary>
    public class EventManager : MonoBehaviour
    {
        /// <summary>
        /// Each Awake overwrites this, so a second hub replaces the first for every later caller,
        /// while listeners already added stay on the old one.
        /// </summary>
        public static EventManager Instance;

        public UnityEvent OnGameStart = new UnityEvent();
        public UnityEvent OnGamePause = new UnityEvent();
        public UnityEvent OnGameResume = new UnityEvent();
        /// <summary>
        /// True when the mouse reached home, false for every loss.
        /// </summary>
        public UnityEvent<bool> OnGameOver = new UnityEvent<bool>();
        public UnityEvent OnZDepthEffect = new UnityEvent();
        public UnityEvent OnResetZDepthEffect = new UnityEvent();

        public UnityEvent OnNewUserCreatedEvent = new UnityEvent();
        public UnityEvent OnUserAlreadyExistEvent = new UnityEvent();
        public UnityEvent OnLoginFailedEvent = new UnityEvent();
        public UnityEvent OnUpdateStatSucessEvent = new UnityEvent();
        public UnityEvent OnUpdateStatFailedEvent = new UnityEvent();
        public UnityEvent OnLeaderboardCallEvent = new UnityEvent();
        /// <summary>
        /// Carries the statistic's name together with the rows to show.
        /// </summary>
        public UnityEvent<string, List<PlayerData>> OnLeaderboardReadyEvent = new UnityEvent<string, List<PlayerData>>();
        public UnityEvent OnLeaderboardEmptyEvent = new UnityEvent();
        public UnityEvent OnLeaderboardFailedToLoadEvent = new UnityEvent();
        public UnityEvent OnUserCustomDataSendSuccesEvent = new UnityEvent();
        public UnityEvent OnUserCustomDataSendFailedEvent = new UnityEvent();
        public UnityEvent<string> OnGetUserCustomDataRecievingSuccesEvent = new UnityEvent<string>();
        public UnityEvent OnUserCustomDataEmptyEvent = new UnityEvent();
        public UnityEvent OnUserCustomDataRecievingFailedEvent = new UnityEvent();
        public UnityEvent<string> OnUpdateDisplayName = new UnityEvent<string>();

        void Awake()
        {
            Instance = this;
        }
    }
}
