using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The program's start. It builds the scene the scripts expect (SceneBuilder), runs the engine's
/// frame loop at 60 frames a second of game time, and takes the player's input as typed commands:
///   wait SECONDS | click PATH [X Y] | drag PATH X1 Y1 X2 Y2 | screen
/// from a file named on the command line or from standard input. The save folder is the setting
/// GAME_SAVE_DIR (default: ~/.local/share/rhythm-game).
/// </summary>
public static class GameStart
{
    public static void Main(string[] args)
    {
        string scene = "Main";
        TextReader input = Console.In;
        foreach (string a in args)
        {
            if (File.Exists(a)) input = new StreamReader(a);
            else scene = a;
        }
        Boot(scene, null);
        string line;
        while ((line = input.ReadLine()) != null) Command(line);
    }

    /// <summary>A fresh engine with the named scene built; saveDir null takes the setting.</summary>
    public static void Boot(string scene, string saveDir)
    {
        saveDir = saveDir ?? Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "rhythm-game");
        Engine.Reset(AppContext.BaseDirectory.TrimEnd('/', '\\'), saveDir);
        if (scene == "Main" || scene == SceneBuilder.PressStartSceneName) SceneBuilder.BuildMain(scene != "Main");
        else if (scene == SceneBuilder.TestSceneName) SceneBuilder.BuildTestScene();
        else throw new ArgumentException("unknown scene " + scene);
        Engine.EndLoad();
        Engine.Log("(start) scene " + scene + " built; save folder " + saveDir);
    }

    public static void Command(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        Engine.Log("> " + line.Trim());
        switch (w[0])
        {
            case "wait": Engine.Wait(F(w[1])); break;
            case "click": Click(JoinPath(w, w.Length >= 4 && IsNumber(w[w.Length - 1]) && IsNumber(w[w.Length - 2]) ? 2 : 0), w); break;
            case "drag": Drag(JoinPath(w, 4), F(w[w.Length - 4]), F(w[w.Length - 3]), F(w[w.Length - 2]), F(w[w.Length - 1])); break;
            case "screen": Engine.Log(Screen()); break;
            default: Engine.Log("(start) unknown command " + w[0]); break;
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    static bool IsNumber(string s) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float _); }
    /// <summary>Paths may hold spaces ("SceneObject/MainCanvas/Block (1)"): everything between the verb and the numbers.</summary>
    static string JoinPath(string[] w, int numbers) { return string.Join(" ", w, 1, w.Length - 1 - numbers); }

    public static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        foreach (GameObject r in Engine.RootObjects())
            if (r.name == parts[0])
            {
                if (parts.Length == 1) return r;
                Transform t = r.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
        return null;
    }

    /// <summary>Why a tap on the object would not reach it, or null when it would.</summary>
    static string Blocked(GameObject go)
    {
        if (go == null) return "no such object";
        if (!go.activeInHierarchy) return "inactive";
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if (g != null && (g.alpha <= 0 || !g.blocksRaycasts)) return "hidden (" + t.name + ")";
            if (g != null && !g.interactable) return "not interactable (" + t.name + ")";
        }
        Selectable s = go.GetComponent<Selectable>();
        if (s != null && !s.interactable) return "not interactable";
        return null;
    }

    /// <summary>Screen pixels (origin bottom left) of an object: the scripts' 750 x 1334 canvas is centred.</summary>
    static Vector3 ScreenPoint(GameObject go) { Vector3 p = go.transform.position; return new Vector3(p.x + 375, p.y + 667, 0); }

    static void Click(string path, string[] w)
    {
        GameObject go = Find(path);
        bool at = w.Length >= 4 && IsNumber(w[w.Length - 1]) && IsNumber(w[w.Length - 2]);
        PointerEventData data = Press(go, path, "tap", at ? new Vector3(F(w[w.Length - 2]), F(w[w.Length - 1]), 0) : (Vector3?)null);
        if (data == null) return;
        Vector3 pos = data.position;
        Engine.SetPointer(pos, false, true);
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
        Button b = go.GetComponent<Button>();
        if (b != null) b.onClick.Invoke();
        Engine.Frame();
    }

    /// <summary>The pointer goes down on the object (at pos, or its place) for one frame; null, said, when a tap would not reach it.</summary>
    static PointerEventData Press(GameObject go, string path, string verb, Vector3? at)
    {
        string why = Blocked(go);
        if (why != null) { Engine.Log("(start) " + verb + " on " + path + " does nothing: " + why); return null; }
        Vector3 pos = at ?? ScreenPoint(go);
        var data = new PointerEventData { position = pos, pressPosition = pos };
        Engine.SetPointer(pos, true, false);
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        Engine.Frame();
        return data;
    }

    static void Drag(string path, float x1, float y1, float x2, float y2)
    {
        GameObject go = Find(path);
        var start = new Vector3(x1, y1, 0);
        PointerEventData data = Press(go, path, "drag", start);
        if (data == null) return;
        const int steps = 10;
        Vector3 last = start;
        for (int i = 1; i <= steps; i++)
        {
            Vector3 p = start + (new Vector3(x2, y2, 0) - start) * ((float)i / steps);
            data.delta = p - last; data.position = p; last = p;
            Engine.SetPointer(p, false, false);
            foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
            Engine.Frame();
        }
        Engine.SetPointer(last, false, true);
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        Engine.Frame();
    }

    /// <summary>What the display shows: every visible object that draws something, with its text,
    /// sprite and alpha; while a run is on, the pointer and the blocks of each row.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder("--- screen ---\n");
        foreach (GameObject r in Engine.RootObjects()) Describe(r.transform, r.name, 1f, sb);
        GameObject pointer = Find("SceneObject/MainCanvas/blockPointer");
        if (pointer != null && pointer.activeInHierarchy)
        {
            sb.Append("run: pointer at ").Append(pointer.transform.localPosition).Append('\n');
            NormalGameLogic logic = pointer.transform.parent.GetComponent<NormalGameLogic>();
            for (int i = 1; i < logic._ColorBlocks.Length; i++)
            {
                BaseColorBlock row = logic._ColorBlocks[i].GetComponent<BaseColorBlock>();
                Row(sb.Append("row ").Append(i).Append(" y=").Append(row.transform.localPosition.y.ToString("F0")).Append(':'), row);
            }
        }
        GameObject teachGo = Find("UICanvasNew/TeachCanvas");
        TeachControll teach = teachGo != null ? teachGo.GetComponent<TeachControll>() : null;
        if (teach != null && teachGo.activeInHierarchy && teachGo.GetComponent<CanvasGroup>().alpha > 0)
            Row(sb.Append("tutorial: pointer at ").Append(teach.blockPointer.transform.localPosition).Append("\nbar:"), teach.blockbg);
        AudioSource music = (Find("MusicManager") ?? Find("Canvas/audioTest")).GetComponent<AudioSource>();   // the test scene's music is audioTest's
        sb.Append("music: ").Append(music.clip != null ? music.clip.resourcePath ?? music.clip.name : "none")
          .Append(music.isPlaying ? " playing" : music.isPaused ? " paused" : " stopped").Append('\n');
        return sb.Append("--------------").ToString();
    }

    /// <summary>One row's blocks, left to right, and a line end.</summary>
    static void Row(StringBuilder sb, BaseColorBlock row)
    {
        var blocks = new List<KeyValuePair<float, string>>();
        foreach (DeepColorBlock b in row.DeepColorBlocks) if (b) blocks.Add(Block("dark", b.transform));
        foreach (ShallowColorBlock b in row.ShallowColorBlocks)
            if (b) blocks.Add(Block(b.SpecialClick ? "light+" + b.SpecialClick.GetComponent<SpecialClick>().type : "light", b.transform));
        if (row.TouchColorBlocks != null) foreach (TouchColorBlock b in row.TouchColorBlocks) if (b) blocks.Add(Block("mark", b.transform));
        blocks.Sort((x, y) => x.Key.CompareTo(y.Key));
        foreach (var b in blocks) sb.Append(' ').Append(b.Value);
        sb.Append('\n');
    }

    /// <summary>A block as "kind[x wWidth]": its centre and its width (size times x scale).</summary>
    static KeyValuePair<float, string> Block(string kind, Transform t)
    {
        float w = ((RectTransform)t).sizeDelta.x * t.localScale.x;
        return new KeyValuePair<float, string>(t.localPosition.x, kind + "[" + t.localPosition.x.ToString("F0") + " w" + w.ToString("F0") + "]");
    }

    static void Describe(Transform t, string path, float alpha, StringBuilder sb)
    {
        GameObject go = t.gameObject;
        if (!go.activeSelf) return;
        CanvasGroup g = go.GetComponent<CanvasGroup>();
        if (g != null) alpha *= g.alpha;
        if (alpha <= 0.001f) return;
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (text != null || image != null || sr != null || go.GetComponent<Button>() != null)
        {
            sb.Append(path);
            if (text != null && text.text != "") sb.Append("  \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            Sprite s = image != null ? image.sprite : sr != null ? sr.sprite : null;
            if (s != null) sb.Append("  [").Append(s.name).Append(']');
            float a = alpha * (image != null ? image.color.a : text != null ? text.color.a : 1);
            if (a < 0.999f) sb.Append("  alpha ").Append(a.ToString("F2", CultureInfo.InvariantCulture));
            sb.Append('\n');
        }
        foreach (Transform ch in t) Describe(ch, path + "/" + ch.name, alpha, sb);
    }
}
