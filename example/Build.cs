using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What Unity's scene files hold, in code: objects with their names, tags, parents and components. Art is an empty
/// placeholder; sounds are silent clips with a length.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Obj(string name, Transform parent, Vector3 localPosition, string tag = null)
    {
        var go = Obj(name, parent, tag);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>An object kept out of the scene, only to be copied.</summary>
    public static GameObject Prefab(string name, string tag = null) => Host.Prefab(Obj(name, null, tag));

    public static T Add<T>(this GameObject go) where T : Component, new() => go.AddComponent<T>();

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent) => Obj(name, parent).AddComponent<Image>();

    /// <summary>A button named after the handler it calls, wired as the inspector would.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static BoxCollider Box(this GameObject go, Vector3 size, Vector3 center = default, bool trigger = false)
    {
        var c = go.AddComponent<BoxCollider>();
        c.size = size;
        c.center = center;
        c.isTrigger = trigger;
        return c;
    }

    public static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    public static AudioSource Sound(this GameObject go, AudioClip clip = null, bool playOnAwake = false)
    {
        var s = go.AddComponent<AudioSource>();
        s.clip = clip;
        s.playOnAwake = playOnAwake;
        return s;
    }
}
