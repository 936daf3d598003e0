// Stands in for the Unity engine: the host side that the start and the tests drive.
// One Frame() is one frame in Unity's order: Awake, Start, the physics step, Update, OnGUI, then a level load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        public static readonly List<string> drawn = new List<string>();
        public static string clicked;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int? levelToLoad;

        public static void Load(int index)
        {
            objects.Clear();
            Application.loadedLevel = index;
            scenes[index].build();
        }

        public static void Frame()
        {
            var all = objects.SelectMany(o => o.components).ToList();
            var behaviours = all.OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.awake)) { b.awake = true; Call(b, "Awake"); }
            foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var body in all.OfType<Rigidbody2D>()) Step(body, all.OfType<Renderer>());
            foreach (var b in behaviours) Call(b, "Update");
            drawn.Clear();
            foreach (var b in behaviours) Call(b, "OnGUI");
            Time.time += Time.deltaTime;
            if (levelToLoad == null) return;
            Load(levelToLoad.Value);
            levelToLoad = null;
        }

        // falls under gravity, moves by its velocity, and lands on the top of a renderer it comes down onto
        static void Step(Rigidbody2D body, IEnumerable<Renderer> renderers)
        {
            Transform t = body.transform;
            body.velocity = body.velocity + new Vector2(0, -9.81f * Time.deltaTime);
            Bounds before = new Bounds(t.position, t.localScale);
            t.position = t.position + new Vector3(body.velocity.x, body.velocity.y) * Time.deltaTime;
            Bounds after = new Bounds(t.position, t.localScale);
            foreach (var other in renderers.Where(r => r.gameObject != body.gameObject))
            {
                Bounds b = other.bounds;
                if (after.max.x <= b.min.x || after.min.x >= b.max.x || before.min.y < b.max.y - 0.001f || after.min.y >= b.max.y) continue;
                t.position = t.position + new Vector3(0, b.max.y - after.min.y);
                body.velocity = new Vector2(0, 0);
                if (before.min.y > b.max.y + 0.001f)
                    body.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
                return;
            }
        }

        // sends a script's message by name, as Unity does; an exception goes to the log callback and the frame goes on
        internal static void Call(Component component, string message, object value = null)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
                Application.logCallback?.Invoke(e.InnerException.Message, e.InnerException.StackTrace, LogType.Exception);
            }
        }
    }
}
