// Stand-in for the Unity engine's scene, navigation and analytics modules
// (UnityEngine.SceneManagement, UnityEngine.AI, UnityEngine.Analytics).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // Both loads happen at the end of the frame, through the builder of that index.
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeSceneIndex };
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight to its destination at its speed; once there it has no path.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public bool hasPath { get; private set; }
        public Vector3 destination { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() => hasPath = false;

        void Update()
        {
            if (!hasPath || isStopped) { return; }
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, destination) < 0.01f) { hasPath = false; }
        }
    }

    public class OffMeshLink : Behaviour
    {
        public Transform startTransform;
        public Transform endTransform;
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Console.WriteLine("Analytics: " + customEventName + (eventData.Count == 0 ? "" : " " + string.Join(", ", eventData)));
    }
}
