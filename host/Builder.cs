using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Small builders for what the editor would hold in scene and prefab files: objects, UI pieces,
/// blank art and fields set by name.
/// </summary>
public static class Builder
{
    /// <summary>
    /// The scenes' camera size: one level, 5.5 x 9.777778 world units, fills the 1080 x 1920 screen.
    /// </summary>
    public const float LevelViewSize = 4.888889f;

    public static Sprite Art;

    public static GameObject NewObject(string name, Transform parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(this GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static GameObject Element(string name, Transform parent, float x = 0, float y = 0, float w = 200, float h = 100)
    {
        var go = NewObject(name, parent, typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        rt.sizeDelta = new Vector2(w, h);
        rt.anchoredPosition = new Vector2(x, y);
        return go;
    }

    public static RectTransform GetRectTransform(this GameObject go)
    {
        return (RectTransform)go.transform;
    }

    public static Canvas Canvas(string name, Transform parent = null)
    {
        return Element(name, parent, 0, 0, 1080, 1920).Add<Canvas>();
    }

    public static Image Image(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        var image = Element(name, parent, x, y, w, h).Add<Image>();
        image.sprite = Art;
        return image;
    }

    /// <summary>
    /// A Text; with a text id it gets a TextLocalizer that fills it in Start.
    /// </summary>
    public static Text Text(string name, Transform parent, string text = "", string textId = null, float x = 0, float y = 0)
    {
        var t = Element(name, parent, x, y, 400, 80).Add<Text>();
        t.text = text;
        if (textId != null)
            t.gameObject.Add<TextLocalizer>().textId = textId;
        return t;
    }

    public static TextMeshProUGUI TextMesh(string name, Transform parent, string textId = null, float x = 0, float y = 0)
    {
        var t = Element(name, parent, x, y, 400, 80).Add<TextMeshProUGUI>();
        if (textId != null)
            t.gameObject.Add<TextMeshUILocalizer>().textId = textId;
        return t;
    }

    public static Button Button(string name, Transform parent, string textId = null, float x = 0, float y = 0)
    {
        var image = Image(name, parent, x, y, 300, 120);
        var button = image.gameObject.Add<Button>();
        if (textId != null)
            Text(name + "Label", image.transform, "", textId);
        return button;
    }

    /// <summary>
    /// A close button as the editor wires it: the persistent call hides the popup's object.
    /// </summary>
    public static Button CloseButton(string name, GameObject popup)
    {
        var button = Button(name, popup.transform);
        button.onClick.AddPersistentListener(popup, "SetActive", "false");
        return button;
    }

    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static T[] Many<T>(int n, Func<int, T> make)
    {
        var a = new T[n];
        for (int i = 0; i < n; i++)
            a[i] = make(i);
        return a;
    }

    public static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 22050, 1, 44100, false);
    }

    public static AudioSource Audio(GameObject go, string clipName = null)
    {
        var source = go.Add<AudioSource>();
        if (clipName != null)
            source.clip = Clip(clipName);
        return source;
    }

    /// <summary>
    /// A prefab (built as an asset: no lifecycle, copied by Instantiate); with a path it is also
    /// what Resources.Load(path) returns.
    /// </summary>
    public static GameObject Prefab(string path, Func<GameObject> build)
    {
        var prefab = Simulation.Asset(build);
        if (path != null)
            Resources.Register(path, prefab);
        return prefab;
    }

    public static Camera Camera()
    {
        var go = NewObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        var camera = go.Add<Camera>();
        camera.orthographicSize = LevelViewSize;
        return camera;
    }

    public static EventSystem Events()
    {
        return NewObject("EventSystem").Add<EventSystem>();
    }

    public static ShapeBehaviour ShapeObject(string name, Shape shape, Vector2 pos, ShapeGroup.Id group = ShapeGroup.Id.Default, float scale = 1, Transform parent = null)
    {
        var go = NewObject(name, parent);
        go.transform.position = pos;
        go.transform.localScale = new Vector3(scale, scale, 1);
        var sb = go.Add<ShapeBehaviour>();
        sb.shape = shape;
        sb.groupId = group;
        return sb;
    }
}
