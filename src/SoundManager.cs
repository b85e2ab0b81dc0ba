/*
 * Registry of named audio clips loaded from Resources in Awake. Clips play through NGUITools, with
 * a global mute and an opt-in vibration flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
    public const int Laugh = 8;

    public static SoundManager Instance { get; private set; }

    public bool Mute {
        // Mute is stored as the shared NGUI volume, so turning mute off always restores full
        // volume 1.
        get { return NGUITools.soundVolume == 0f; }
        set { NGUITools.soundVolume = value ? 0f : 1f; }
    }

    public bool Vibration { get; set; }

    private Dictionary<string, AudioClip> hashSound = new Dictionary<string, AudioClip>();

    public AudioClip Sound(string key) {
        if (!hashSound.ContainsKey(key)) return null;
        return hashSound[key];
    }

    void Awake() {
        Instance = this;
        Load();
    }

    public void Load() {
        LoadSound("date_change", "Sound/date_change");
        LoadSound("upgrade", "Sound/upgrade");
        LoadSound("heart_get", "Sound/heart_get");
        LoadSound("point_get", "Sound/point_get");
        LoadSound("puzzle_good", "Sound/Puzzle/puzzle_good");
        LoadSound("puzzle_error", "Sound/Puzzle/puzzle_error");
        LoadSound("dice", "Sound/dice");
        for (int i = 0; i < Laugh; i++) 
            LoadSound(string.Format("laugh{0:00}", i), string.Format("Sound/Laugh/laugh{0:00}", i + 1));
        for(int i = 0; i < 5; i++)
            LoadSound(string.Format("skill{0}", i), string.Format("Sound/Skill/skill{0}", i + 1));
    }

    public void LoadSound(string name, string path) {
        // Dictionary.Add throws on an existing key, so a second Load call fails. A missing or
        // non-audio resource is stored as null.
        hashSound.Add(name, Resources.Load(path) as AudioClip);
    }

    public void Play(string name) {
        NGUITools.PlaySound(Sound(name), name.Equals("upgrade") ? 0.5f : 0.8f);
    }

    public void Play(string key, int start, int end) {
        // key is a format string. Play("laugh{0:00}", 0, Laugh) picks index 0–7, because the int
        // Random.Range excludes end.
        Play(string.Format(key, Random.Range(start, end)));
    }

    public void Vibrate() {
        if (Vibration)
            Handheld.Vibrate();
    }
}
