/*
 * Stands in for ClockStone's Audio Toolkit: AudioController logs each sound it is asked to play and
 * keeps the category volumes; SingletonMonoBehaviour<T> gives a behaviour a static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

    public static void Play(string audioID)
    {
        Debug.Log("AudioController.Play " + audioID);
    }

    public static void SetCategoryVolume(string name, float volume)
    {
        volumes[name] = volume;
    }

    public static float GetCategoryVolume(string name)
    {
        float volume;
        return volumes.TryGetValue(name, out volume) ? volume : 1;
    }
}

namespace ClockStone
{
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = (T)this;
        }
    }
}
