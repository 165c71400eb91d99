// Stand-in for the Unity engine (not Unity's code): time, input, physics 2D, sprites, audio and assets.
// No sound device and no renderer: AudioSource prints what it plays, the rest holds what a host shows.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>time and deltaTime are scaled by timeScale; the unscaled values go on at timeScale 0.</summary>
    public static class Time
    {
        private static double scaledTime, unscaledSeconds;

        public static float timeScale = 1;
        public static float time => (float)scaledTime;
        public static float unscaledTime => (float)unscaledSeconds;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledSeconds += seconds;
            deltaTime = seconds * timeScale;
            scaledTime += deltaTime;
        }

        internal static void Reset()
        {
            scaledTime = unscaledSeconds = 0;
            timeScale = 1;
        }
    }

    /// <summary>Buttons and axes as the host sets them; Down and Up hold for the one frame it changed.</summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        private static readonly HashSet<string> Held = new HashSet<string>(), HeldLastFrame = new HashSet<string>();

        public static void SetAxis(string axisName, float value) => Axes[axisName] = value;

        public static void SetButton(string buttonName, bool held)
        {
            if (held) Held.Add(buttonName);
            else Held.Remove(buttonName);
        }

        public static float GetAxis(string axisName) => Axes.GetValueOrDefault(axisName);
        public static bool GetButton(string buttonName) => Held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => Held.Contains(buttonName) && !HeldLastFrame.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !Held.Contains(buttonName) && HeldLastFrame.Contains(buttonName);

        internal static void EndFrame()
        {
            HeldLastFrame.Clear();
            HeldLastFrame.UnionWith(Held);
        }

        internal static void Reset()
        {
            Axes.Clear();
            Held.Clear();
            HeldLastFrame.Clear();
        }
    }

    public class ScriptableObject : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute { }

    /// <summary>Its object's circle of radius is what overlaps other colliders.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public enum ForceMode2D { Impulse }

    /// <summary>Its velocity moves its object each frame unless it is kinematic.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force / mass;
    }

    public enum SpriteMaskInteraction { None }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        public SpriteMaskInteraction maskInteraction;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"[{Time.unscaledTime:0.00}] play {clip.name}" + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip sound) => Console.WriteLine($"[{Time.unscaledTime:0.00}] play {sound.name}");
    }
}
