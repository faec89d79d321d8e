// Stand-in for the engine's smaller namespaces: UnityEngine.AI (an agent that walks straight to its
// destination), UnityEngine.SceneManagement (scenes that the host registers) and UnityEngine.UI.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        Vector3? target;
        public bool isStopped;
        public Vector3 destination { get => target ?? transform.position; set => target = value; }

        // 3.5 units a second, the engine's default speed.
        internal void Move()
        {
            if (isStopped || target == null) return;
            float left = Vector3.Distance(target.Value, transform.position), step = 3.5f * Time.deltaTime;
            transform.position = left <= step ? target.Value : transform.position + (target.Value - transform.position) * (step / left);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // The host registers a builder for each scene index.
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            Host.scene.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(Host.Kill);
            active.buildIndex = sceneBuildIndex;
            scenes[sceneBuildIndex]();
        }
    }
}

namespace UnityEngine.UI { }
