// Stand-in for the phone's screen and finger: builds the scene as the Unity scene has it and carries out typed commands.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The host's commands: show, click PATH, type PATH TEXT, toggle PATH, drag PATH DX DY, wait SECONDS,
/// pause and resume (the app goes to the background and comes back), quit; the phone's devices: location LAT LNG, shake, camera FILE, save PATH FILE. PATH is a GameObject path as GameObject.Find takes it (e.g. Canvas/LoginPanel/btn_x).</summary>
public static class Host
{
    static GameObject s_Canvas;
    // the finger held down by drag: the object, who got the press, who gets the drag, and the event
    static GameObject s_DragObject, s_DragPress, s_DragTarget;
    static PointerEventData s_Drag;

    public static bool QuitRequested { get; private set; }

    /// <summary>"UICamera" with a Camera, "NoticeNotification" (the box reminder), the battle world of scene/World.ab, and "Canvas" (1280x720) with RectTransform, Canvas, CanvasScaler and
    /// the game's Main, whose Awake runs here; its Start comes with the first frame.</summary>
    public static GameObject CreateScene()
    {
        new GameObject("UICamera", typeof(Camera));
        new GameObject("NoticeNotification", typeof(NoticeNotification));
        // the battle world beside the canvas (WorldData.Ins, read when Battle is built)
        var world = AssetBundle.LoadFromFileAsync(System.IO.Path.Combine(Application.streamingAssetsPath, "scene/World.ab")).assetBundle;
        foreach (var root in world.LoadAllAssets<GameObject>())
            UnityEngine.Object.Instantiate(root).name = root.name;
        s_Canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
        ((RectTransform)s_Canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        s_Canvas.AddComponent<Main>();
        return s_Canvas;
    }

    /// <summary>Carries out one command line; returns what it prints (the tree for show, an error line, or "").</summary>
    public static string Execute(string commandLine)
    {
        var line = commandLine.Trim();
        if (line.Length == 0 || line[0] == '#') return "";
        var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string cmd = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (cmd)
            {
                case "show": return Show();
                case "quit": QuitRequested = true; return "";
                case "pause": PlayerLoop.Pause(true); return "";
                case "resume": PlayerLoop.Pause(false); return "";
                case "wait":
                    PlayerLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    return "";
                case "click": return WithObject(rest, Click);
                case "toggle":
                    return WithObject(rest, go =>
                    {
                        var t = go.GetComponent<Toggle>();
                        if (t == null) return Error(rest + " has no Toggle");
                        t.isOn = !t.isOn;
                        return "";
                    });
                case "type":
                {
                    var p = rest.Split(' ', 2);
                    return WithObject(p[0], go =>
                    {
                        var input = go.GetComponent<InputField>();
                        if (input == null) return Error(p[0] + " has no InputField");
                        input.text = p.Length > 1 ? p[1] : "";
                        input.onEndEdit.Invoke(input.text);
                        return "";
                    });
                }
                case "drag":
                {
                    var p = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (p.Length != 3) return Error("usage: drag PATH DX DY");
                    float dx = float.Parse(p[1], CultureInfo.InvariantCulture), dy = float.Parse(p[2], CultureInfo.InvariantCulture);
                    return WithObject(p[0], go => Drag(go, dx, dy));
                }
                case "location":
                {
                    var p = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Input.SetLocation(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
                    return "";
                }
                case "shake":
                {
                    // the phone jerks up for one frame
                    var a = Input.acceleration;
                    Input.SetAcceleration(new Vector3(a.x, a.y + 2.5f, a.z));
                    PlayerLoop.Step(PlayerLoop.FrameTime);
                    Input.SetAcceleration(a);
                    return "";
                }
                case "camera":
                {
                    var picture = new Texture2D(1, 1);
                    if (!picture.LoadImage(System.IO.File.ReadAllBytes(rest))) return Error("no picture in " + rest);
                    WebCamTexture.SetPicture(picture);
                    return "";
                }
                case "save":
                {
                    var p = rest.Split(' ', 2);
                    return WithObject(p[0], go =>
                    {
                        var tex = go.GetComponent<RawImage>()?.texture as Texture2D;
                        if (tex == null) return Error(p[0] + " shows no texture");
                        System.IO.File.WriteAllBytes(p[1], tex.EncodeToPNG());
                        return "";
                    });
                }
                default: return Error("unknown command: " + cmd);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return Error(line + " failed");
        }
    }

    static string Error(string message) => "error: " + message + "\n";

    static string WithObject(string path, Func<GameObject, string> action)
    {
        var go = PlayerLoop.Find(path, true);
        if (go == null) return Error("no object " + path);
        if (!go.activeInHierarchy) return Error(path + " is not active");
        return action(go);
    }

    static Vector2 ScreenPoint(GameObject go)
    {
        var p = go.transform.position;
        return new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
    }

    static string Click(GameObject go)
    {
        var ev = new PointerEventData { position = ScreenPoint(go), pressPosition = ScreenPoint(go) };
        var down = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, ev, (h, e) => h.OnPointerDown((PointerEventData)e));
        var up = ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(go, ev, (h, e) => h.OnPointerUp((PointerEventData)e));
        var click = ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(go, ev, (h, e) => h.OnPointerClick((PointerEventData)e));
        return down == null && up == null && click == null ? Error("nothing at or above " + go.name + " takes a click") : "";
    }

    /// <summary>Press on the object and move by (dx, dy), holding on; (0, 0) ends the drag and lifts the finger.</summary>
    static string Drag(GameObject go, float dx, float dy)
    {
        if (dx == 0 && dy == 0)
        {
            if (s_Drag == null || s_DragObject != go) return Error("no drag held on " + go.name);
            Release();
            return "";
        }
        if (s_Drag != null && s_DragObject != go) Release();
        if (s_Drag == null)
        {
            s_DragObject = go;
            s_Drag = new PointerEventData { position = ScreenPoint(go), pressPosition = ScreenPoint(go) };
            s_DragPress = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, s_Drag, (h, e) => h.OnPointerDown((PointerEventData)e));
            ExecuteEvents.ExecuteHierarchy<IInitializePotentialDragHandler>(go, s_Drag, (h, e) => h.OnInitializePotentialDrag((PointerEventData)e));
            s_DragTarget = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            s_Drag.dragging = true;
            ExecuteEvents.Execute<IBeginDragHandler>(s_DragTarget, s_Drag, (h, e) => h.OnBeginDrag((PointerEventData)e));
        }
        s_Drag.delta = new Vector2(dx, dy);
        s_Drag.position += s_Drag.delta;
        ExecuteEvents.Execute<IDragHandler>(s_DragTarget, s_Drag, (h, e) => h.OnDrag((PointerEventData)e));
        return s_DragPress == null && s_DragTarget == null ? Error("nothing at or above " + go.name + " takes a press or drag") : "";
    }

    static void Release()
    {
        s_Drag.delta = Vector2.zero;
        s_Drag.dragging = false;
        ExecuteEvents.Execute<IEndDragHandler>(s_DragTarget, s_Drag, (h, e) => h.OnEndDrag((PointerEventData)e));
        ExecuteEvents.Execute<IPointerUpHandler>(s_DragPress, s_Drag, (h, e) => h.OnPointerUp((PointerEventData)e));
        s_Drag = null;
        s_DragObject = s_DragPress = s_DragTarget = null;
    }

    /// <summary>The active objects under Canvas, indented two spaces a level, with the text of each Text and
    /// InputField, [on]/[off] for a Toggle and [button] for a Button.</summary>
    public static string Show()
    {
        var canvas = s_Canvas != null ? s_Canvas : GameObject.Find("Canvas");
        if (canvas == null) return Error("no Canvas");
        var sb = new StringBuilder();
        Append(sb, canvas, 0);
        return sb.ToString();
    }

    static void Append(StringBuilder sb, GameObject go, int depth)
    {
        if (!go.activeSelf) return;
        sb.Append(' ', depth * 2).Append(go.name);
        var input = go.GetComponent<InputField>();
        if (input != null) sb.Append(" [input \"").Append(Escape(input.text)).Append("\"]");
        var text = go.GetComponent<Text>();
        if (text != null) sb.Append(" \"").Append(Escape(text.text)).Append('"');
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) sb.Append(toggle.isOn ? " [on]" : " [off]");
        if (go.GetComponent<Button>() != null) sb.Append(" [button]");
        var image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
            sb.Append(" [sprite ").Append(!string.IsNullOrEmpty(image.sprite.name) || image.sprite.texture == null ? image.sprite.name : image.sprite.texture.width + "x" + image.sprite.texture.height).Append(']');
        var raw = go.GetComponent<RawImage>();
        if (raw != null && raw.texture != null) sb.Append(" [texture ").Append(raw.texture.width).Append('x').Append(raw.texture.height).Append(']');
        sb.Append('\n');
        for (int i = 0; i < go.transform.childCount; i++) Append(sb, go.transform.GetChild(i).gameObject, depth + 1);
    }

    static string Escape(string s) => s.Replace("\n", "\\n");
}
