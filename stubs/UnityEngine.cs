// Stand-in for the Unity engine: the game clock, which the host advances, and the scene's live objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
    }

    public class Object
    {
        public static readonly List<Object> Scene = new List<Object>();
        private static int _lastInstanceId;
        private readonly int _instanceId = ++_lastInstanceId;

        public Object()
        {
            Scene.Add(this);
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Scene.OfType<T>().ToArray();
        }
    }
}
