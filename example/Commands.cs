using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Mowing.UIPanel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's commands, one a line (see README). Errors print "error: ..." and the host goes on.</summary>
public static class Commands
{
    static int s_seenExceptions;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public const string Help =
        "commands: wait S | joy X Y S | tap PATH | link PATH ID | type PATH TEXT | key NAME | send PATH METHOD [ARG] |\n" +
        "          pause | resume | blur | focus | sdk (antiaddiction [popup|nopopup] [MINUTES] | realname on|off|error MSG | adult on|off |\n" +
        "          account KEY VALUE | device KEY VALUE | nofill on|off | calls) | state | tree [PATH|/] | help | quit";

    /// <summary>Runs one command line; false once the game has quit.</summary>
    public static bool Run(string line)
    {
        var words = (line ?? "").Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return !EngineHost.IsQuit;
        if (EngineHost.IsQuit) { Console.WriteLine("error: the game has quit"); return false; }
        var cmd = words[0].ToLowerInvariant();
        try
        {
            Do(cmd, words, line.Trim());
        }
        catch (CommandError e) { Console.WriteLine("error: " + e.Message); }
        catch (Exception e) { Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message); }
        ReportExceptions();
        if (EngineHost.IsQuit && cmd != "quit") Console.WriteLine("(the game has quit)");
        return !EngineHost.IsQuit;
    }

    /// <summary>Prints the script exceptions the engine caught since the last call.</summary>
    public static void ReportExceptions()
    {
        if (s_seenExceptions > EngineHost.Exceptions.Count) s_seenExceptions = 0; // the world was reset
        for (; s_seenExceptions < EngineHost.Exceptions.Count; s_seenExceptions++)
        {
            var e = EngineHost.Exceptions[s_seenExceptions];
            var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine($"exception: {e.GetType().Name}: {e.Message} {at}");
        }
    }

    sealed class CommandError : Exception { public CommandError(string m) : base(m) { } }

    static void Do(string cmd, string[] w, string line)
    {
        switch (cmd)
        {
            case "wait": Need(w, 2); EngineHost.Advance(Num(w[1])); break;
            case "joy": Need(w, 4); Joy(Num(w[1]), Num(w[2]), Num(w[3])); break;
            case "tap": Need(w, 2); EngineHost.Tap(Obj(w[1])); EngineHost.Frame(); break;
            case "link":
                Need(w, 3);
                var text = Obj(w[1]).GetComponent<TMP_Text>() ?? throw new CommandError(w[1] + " has no TMP text");
                EngineHost.ClickLink(text, w[2]);
                EngineHost.Frame();
                break;
            case "type":
                Need(w, 2);
                var go = Obj(w[1]);
                if (go.GetComponent<TMP_InputField>() == null) throw new CommandError(w[1] + " has no input field");
                EngineHost.Type(go, Rest(line, 2));
                EngineHost.Frame();
                break;
            case "key": Need(w, 2); EngineHost.PressKey(Key(w[1])); EngineHost.Frame(); break;
            case "send":
                Need(w, 3);
                var target = Obj(w[1]);
                if (w.Length > 3) target.SendMessage(w[2], Arg(Rest(line, 3))); else target.SendMessage(w[2]);
                EngineHost.Frame();
                break;
            case "pause": EngineHost.SetPause(true); EngineHost.Frame(); break;
            case "resume": EngineHost.SetPause(false); EngineHost.Frame(); break;
            case "blur": EngineHost.SetFocus(false); EngineHost.Frame(); break;
            case "focus": EngineHost.SetFocus(true); EngineHost.Frame(); break;
            case "sdk": Sdk(w); break;
            case "state": State(); break;
            case "tree": Tree(w.Length > 1 ? w[1] : null); break;
            case "help": Console.WriteLine(Help); break;
            case "quit": EngineHost.Quit(); Console.WriteLine("quit"); break;
            default: throw new CommandError($"unknown command '{w[0]}' (try help)");
        }
    }

    // ---------- joystick ----------
    static void Joy(float x, float y, float seconds)
    {
        var stick = UnityEngine.Object.FindObjectOfType<VariableJoystick>() ?? throw new CommandError("no active joystick");
        var bg = (RectTransform)Host.Get(stick, "background");
        var canvas = stick.GetComponentInParent<Canvas>();
        var cam = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
        Vector2 centre = RectTransformUtility.WorldToScreenPoint(cam, bg.position);
        Vector2 edge = RectTransformUtility.WorldToScreenPoint(cam, bg.TransformPoint(new Vector3(bg.rect.width / 2, 0, 0)));
        var dir = new Vector2(x, y);
        if (dir.sqrMagnitude > 1) dir = dir.normalized;
        if (!EngineHost.PointerDown(stick.gameObject, centre)) throw new CommandError("the joystick takes no touch");
        EngineHost.PointerDrag(stick.gameObject, centre + dir * (edge - centre).magnitude);
        EngineHost.Advance(seconds);
        EngineHost.PointerUp(stick.gameObject, centre + dir * (edge - centre).magnitude);
        EngineHost.Frame();
    }

    // ---------- sdk ----------
    static void Sdk(string[] w)
    {
        Need(w, 2);
        switch (w[1].ToLowerInvariant())
        {
            case "antiaddiction":
                bool popup = w.Length < 3 || w[2] != "nopopup";
                int minutes = w.Length > 3 ? (int)Num(w[3]) : 0;
                if (!EngineHost.SdkPushAntiAddiction(popup, minutes)) Console.WriteLine("(no anti-addiction callback is set)");
                EngineHost.Frame();
                break;
            case "realname" when w.Length > 3 && w[2] == "error": EngineHost.SdkRealNameError = string.Join(" ", w, 3, w.Length - 3); break;
            case "realname": Need(w, 3); EngineHost.SdkRealNameVerified = OnOff(w[2]); break;
            case "adult": Need(w, 3); EngineHost.SdkAdult = OnOff(w[2]); break;
            case "nofill": Need(w, 3); EngineHost.SdkNoAdFill = OnOff(w[2]); break;
            case "account": Need(w, 4); EngineHost.SdkAccountInfo[w[2]] = string.Join(" ", w.Skip(3)); break;
            case "device": Need(w, 4); EngineHost.SdkDeviceInfo[w[2]] = string.Join(" ", w.Skip(3)); break;
            case "calls": foreach (var c in EngineHost.SdkCalls) Console.WriteLine("  " + c); break;
            default: throw new CommandError("sdk: antiaddiction | realname on|off|error MSG | adult on|off | account KEY VALUE | device KEY VALUE | nofill on|off | calls");
        }
    }

    // ---------- state ----------
    static void State()
    {
        var dm = DataManager.Instance;
        var p = dm.PlayerData;
        Console.WriteLine($"player: coins {p.goldCoin}, grass {p.grassAmount}/{p.grassCapacity}, level {p.playerLevel}, exp {p.playerExp}");
        Console.WriteLine($"shed stock: {dm.GetGrassSaveUnitData().currentGrassAmount}");
        var car = UnityEngine.Object.FindObjectOfType<GrassCarCtrl>();
        if (car != null) Console.WriteLine($"car load: {Host.Get(car, "_grassAmount")}");
        foreach (AnimalType t in Enum.GetValues(typeof(AnimalType)))
        {
            var b = dm.GetBreedingDataInfoByType(t);
            Console.WriteLine($"pen {(int)t} {t}: {(b.isUnlock ? "unlocked" : "locked")}, animals {b.animalCount}, grass {b.grassAmount}, coins {b.goldCoinAmount}");
        }
        var v2 = UnityEngine.Object.FindObjectOfType<UIMainPanelV2>(true);
        if (v2 != null) Console.WriteLine($"cash: {v2.refCashAmount.text}");
        Console.WriteLine($"time scale: {Time.timeScale.ToString(Inv)}");
        var player = UnityEngine.Object.FindObjectOfType<PlayerController>();
        if (player != null)
        {
            var pos = player.transform.position;
            var weapon = player.CurrentWeapon != null && player.CurrentWeapon.gameObject.activeInHierarchy ? player.CurrentWeapon.m_WeaponName.ToString() : "none";
            Console.WriteLine($"weapon: {weapon} ({player.CurrentWeaponState}), player at ({pos.x.ToString("0.0", Inv)}, {pos.z.ToString("0.0", Inv)})");
        }
    }

    // ---------- tree ----------
    static void Tree(string path)
    {
        var sb = new StringBuilder();
        if (path == "/")
        {
            foreach (var r in Host.Roots()) if (r.activeSelf) Print(r.transform, 0, sb);
        }
        else
        {
            var go = path == null ? DefaultUiRoot() : Obj(path);
            if (!go.activeInHierarchy) throw new CommandError(Host.PathOf(go.transform) + " is not active");
            sb.AppendLine(Host.PathOf(go.transform));
            for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i), 1, sb);
        }
        Console.Write(sb.ToString());
    }

    static GameObject DefaultUiRoot() =>
        Host.Find("MainScene/UIDirector") ?? throw new CommandError("no UI yet (scene 1 not loaded); try tree /");

    static void Print(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        sb.Append(' ', depth * 2).Append(t.name).Append(Describe(t.gameObject)).AppendLine();
        // Long runs of same-named active siblings (grass patches, pooled objects) are shortened.
        for (int i = 0; i < t.childCount; i++)
        {
            var c = t.GetChild(i);
            if (!c.gameObject.activeSelf) continue;
            int n = 0;
            for (int j = i; j < t.childCount; j++)
                if (t.GetChild(j).name == c.name) { if (t.GetChild(j).gameObject.activeSelf) n++; } else break;
            Print(c, depth + 1, sb);
            if (n > 3)
            {
                sb.Append(' ', depth * 2 + 2).Append($"... and {n - 1} more {c.name}").AppendLine();
                while (i + 1 < t.childCount && t.GetChild(i + 1).name == c.name) i++;
            }
        }
    }

    static string Describe(GameObject go)
    {
        var parts = new List<string>();
        foreach (var c in go.GetComponents<Component>())
        {
            if (c is Behaviour b && !b.enabled) continue;
            switch (c)
            {
                case TMP_InputField f: parts.Add($"[input \"{f.text}\"]"); break;
                case TMP_Text tt: if (!string.IsNullOrEmpty(tt.text)) parts.Add($"\"{tt.text.Replace("\n", "\\n")}\""); break;
                case Text tx: if (!string.IsNullOrEmpty(tx.text)) parts.Add($"\"{tx.text.Replace("\n", "\\n")}\""); break;
                case Toggle tg: parts.Add(tg.isOn ? "[x]" : "[ ]"); break;
                case Slider s: parts.Add($"[slider {s.value.ToString("0.##", Inv)}]"); break;
                case Button bt: parts.Add(bt.interactable ? "[button]" : "[button, disabled]"); break;
                case CanvasGroup g: if (g.alpha < 1) parts.Add($"[alpha {g.alpha.ToString("0.##", Inv)}]"); break;
            }
        }
        return parts.Count == 0 ? "" : " " + string.Join(" ", parts);
    }

    // ---------- parsing ----------
    static void Need(string[] w, int n)
    {
        if (w.Length < n) throw new CommandError($"'{w[0]}' needs {n - 1} argument(s)");
    }

    static float Num(string s) =>
        float.TryParse(s, NumberStyles.Float, Inv, out var f) ? f : throw new CommandError($"'{s}' is not a number");

    static bool OnOff(string s) => s == "on" || s == "true" || s == "1" ? true
        : s == "off" || s == "false" || s == "0" ? false : throw new CommandError($"'{s}': expected on or off");

    static GameObject Obj(string path) => Host.Find(path) ?? throw new CommandError($"no object at '{path}'");

    static string Rest(string line, int skipWords)
    {
        var s = line;
        for (int i = 0; i < skipWords; i++)
        {
            s = s.TrimStart();
            int sp = s.IndexOf(' ');
            s = sp < 0 ? "" : s.Substring(sp + 1);
        }
        return s.Trim();
    }

    static object Arg(string s)
    {
        if (int.TryParse(s, NumberStyles.Integer, Inv, out var i)) return i;
        if (float.TryParse(s, NumberStyles.Float, Inv, out var f)) return f;
        if (bool.TryParse(s, out var b)) return b;
        return s;
    }

    static readonly Dictionary<string, KeyCode> s_keyAliases = new Dictionary<string, KeyCode>
    {
        ["="] = KeyCode.Equals, ["+"] = KeyCode.Equals, ["-"] = KeyCode.Minus, ["backspace"] = KeyCode.Backspace,
    };

    static KeyCode Key(string s)
    {
        if (s_keyAliases.TryGetValue(s.ToLowerInvariant(), out var k)) return k;
        return Enum.TryParse(s, true, out k) && !int.TryParse(s, out _) ? k : throw new CommandError($"unknown key '{s}'");
    }
}
