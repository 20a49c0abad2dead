// Stand-in for Unity's built-in components and services: sound, particles, colliders, 2D bodies, resources and the leaderboard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    /// <summary>No sound is made: the device is not rebuilt. It keeps what it was told to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying;
        public List<AudioClip> oneShots = new List<AudioClip>();

        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip shot)
        {
            oneShots.Add(shot);
        }
    }

    public class ParticleSystemRenderer : Component
    {
        public Material material;
    }

    public class BoxCollider : Behaviour
    {
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>No physics runs: the body keeps the force it was given.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 force { get; private set; }

        public void AddForce(Vector2 added)
        {
            force = force + added;
        }
    }

    public static class Resources
    {
        /// <summary>The asset the host registered under that path, or null.</summary>
        public static Object Load(string path)
        {
            Object found;
            return Host.resources.TryGetValue(path, out found) ? found : null;
        }
    }

    /// <summary>The sign-in service is not rebuilt: no player is signed in, so every report fails.</summary>
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            callback(false);
        }
    }
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.SocialPlatforms
{
}
