// Stand-in for the parts of the Unity engine that the scripts use beside its core: UnityEngine.Events,
// .UI, .AI (the agent walks straight to its destination), .Playables and .SceneManagement.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (UnityAction call in calls.ToList()) call(); }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToList()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Outline : Behaviour { }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination;
        /// <summary>
        /// Always PathComplete here, and SetDestination always returns true. Unity reports
        /// PathPartial or PathInvalid for a target it cannot fully reach.
        /// </summary>
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public float remainingDistance => Vector3.Distance(transform.position, destination);

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void Awake() => destination = transform.position;

        void Update()
        {
            if (!isStopped) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    /// <summary>Plays its timeline of duration seconds from the scene's start, then stops.</summary>
    public class PlayableDirector : Behaviour
    {
        public double duration, time;
        public PlayState state = PlayState.Playing;

        void Update()
        {
            if (state == PlayState.Playing && (time += Time.deltaTime) >= duration) state = PlayState.Paused;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at once, inside this call, unlike Unity, where the new scene is in place only from
        /// the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}
