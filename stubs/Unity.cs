/*
 * Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems,
 * UnityEngine.Events): not the engine, only the members this project calls. It plays the host's
 * part plainly: AddComponent runs Awake and OnEnable, Time.PlayFrame advances unscaled time and
 * runs Update on each live behaviour, Destroy runs OnDisable and drops the object. Nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Destroys at once and accepts only a GameObject (a component fails the cast), unlike
        /// Unity, which can destroy any Object, a single component included, and does so at the end
        /// of the frame.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).Remove();
        // There are no scenes to load here, so every object stays already.
        public static void DontDestroyOnLoad(Object target) { }
        public static T[] FindObjectsOfType<T>() where T : Object => MonoBehaviour.Live.OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        private readonly List<Component> components = new();

        // Every object gets a RectTransform here, so the component types asked for are not needed.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Attach(new RectTransform());
        }

        public Transform transform { get; }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.Live.Add(behaviour);
                // Start is never called in this stub, unlike Unity, which runs it before a
                // behaviour's first Update.
                behaviour.Call("Awake");
                behaviour.Call("OnEnable");
            }
            return component;
        }

        private T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal IEnumerable<Component> Tree() =>
            components.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));

        internal void Remove()
        {
            foreach (var behaviour in Tree().OfType<MonoBehaviour>().ToArray())
                if (MonoBehaviour.Live.Remove(behaviour)) behaviour.Call("OnDisable");
            transform.SetParent(null, false);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T[] GetComponentsInChildren<T>() => gameObject.Tree().OfType<T>().ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        /// <summary>
        /// This ignores whether the GameObject is active, unlike Unity, which also needs it to be
        /// active in the hierarchy.
        /// </summary>
        public bool isActiveAndEnabled => enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> Live = new();

        internal void Call(string method) => GetType().GetMethod(method,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        public Transform parent { get; private set; }
        public Quaternion localRotation;
        public Vector3 localScale = new(1, 1, 1);

        /// <summary>
        /// worldPositionStays is ignored here, unlike Unity, where true changes the local position
        /// so that the world position stays the same.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new(0.5f, 0.5f), anchorMax = new(0.5f, 0.5f), pivot = new(0.5f, 0.5f);
        public Vector2 sizeDelta = new(100, 100), anchoredPosition;

        // The lower-left and upper-right corners relative to the anchors, as in the engine.
        public Vector2 offsetMin
        {
            get => new(anchoredPosition.x - sizeDelta.x * pivot.x, anchoredPosition.y - sizeDelta.y * pivot.y);
            set => Span(value, offsetMax);
        }

        public Vector2 offsetMax
        {
            get => new(anchoredPosition.x + sizeDelta.x * (1 - pivot.x), anchoredPosition.y + sizeDelta.y * (1 - pivot.y));
            set => Span(offsetMin, value);
        }

        // Only the width is worked out: the parent's width between the anchors, plus sizeDelta.
        public Rect rect => new((parent is RectTransform p ? p.rect.width * (anchorMax.x - anchorMin.x) : 0) + sizeDelta.x);

        private void Span(Vector2 min, Vector2 max)
        {
            sizeDelta = new(max.x - min.x, max.y - min.y);
            anchoredPosition = new(min.x + sizeDelta.x * pivot.x, min.y + sizeDelta.y * pivot.y);
        }
    }

    public record struct Vector2(float x, float y);
    public record struct Vector3(float x, float y, float z);
    public record struct Rect(float width);

    // Keeps the Euler angles it was made from: nothing here rotates.
    public record struct Quaternion(float x, float y, float z)
    {
        public static Quaternion Euler(float x, float y, float z) => new(x, y, z);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static float Clamp01(float value) => Clamp(value, 0, 1);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Exp(float power) => (float)Math.Exp(power);
    }

    public static class Time
    {
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }

        // One frame of the engine's loop: time moves on, then each live behaviour's Update runs.
        public static void PlayFrame(float deltaTime)
        {
            unscaledDeltaTime = deltaTime;
            unscaledTime += deltaTime;
            foreach (var behaviour in MonoBehaviour.Live.ToArray())
                if (MonoBehaviour.Live.Contains(behaviour)) behaviour.Call("Update");
        }
    }

    public enum RenderMode { ScreenSpaceOverlay }
    public class Canvas : Behaviour { public RenderMode renderMode; }
    public class CanvasGroup : Behaviour { public float alpha = 1; public bool blocksRaycasts = true; }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new(1, 1, 1, 1);
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic { }
    public class GraphicRaycaster : MonoBehaviour { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button;
        public int clickCount;
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}
