/*
 * Runs one scene picked by the first argument and prints how the game's state moves as simulated
 * time passes. Arguments of the form key=value either set a public GameManager field by reflection
 * or land in options, which are read as ints; bare words land in values. Each scene method builds
 * its objects through Scenes and calls Start to take a baseline snapshot and activate the root. It
 * then alternates Host.Run with Report, which diffs a fresh Snapshot against the previous one.
 * Start has to come before any Report, since seen otherwise holds an empty dictionary and every
 * key would print as new.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Plays Unity's part for one scene: builds it, runs the frame loop, gives the player's input and
/// prints what the game's code changed as it goes.
/// </summary>
public static class Program
{
    /// <summary>
    /// Options whose key names no public GameManager field, such as seconds=10; Option parses them
    /// as ints when a scene asks.
    /// </summary>
    private static readonly Dictionary<string, string> options = new Dictionary<string, string>();
    /// <summary>
    /// Arguments without '='. Battle and Upgrade look for the words "rate" and "close", Skill
    /// parses them as x positions, and Clothes passes them on as region names.
    /// </summary>
    private static readonly List<string> values = new List<string>();
    /// <summary>
    /// The snapshot taken by Start or printed by the last Report; each Report compares against it
    /// and then replaces it.
    /// </summary>
    private static Dictionary<string, string> seen = new Dictionary<string, string>();

    public static int Main(string[] args)
    {
        // args[0] is the scene name, so only the rest are parsed.
        foreach (string arg in args.Skip(1))
        {
            // Splits at the first '=', so "a=b=c" gives key "a" and value "b=c".
            int eq = arg.IndexOf('=');
            if (eq < 0)
            {
                values.Add(arg);
            }
            else if (!SetField(arg.Substring(0, eq), arg.Substring(eq + 1)))
            {
                // A GameManager field wins over an option of the same name: "stage=5" sets
                // GameManager.stage and never reaches options.
                options[arg.Substring(0, eq)] = arg.Substring(eq + 1);
            }
        }
        // With no arguments the switch sees "", matches no scene, prints the usage and exits with
        // 1.
        switch (args.Length > 0 ? args[0] : "")
        {
            case "battle":
                Battle();
                return 0;
            case "upgrade":
                Upgrade();
                return 0;
            case "shop":
                Shop();
                return 0;
            case "skill":
                Skill();
                return 0;
            case "clothes":
                Clothes();
                return 0;
        }
        Console.WriteLine("usage: battle|upgrade|shop|skill|clothes [GameManagerField=value ...] [option=value ...] [values ...]");
        return 1;
    }

    /// <summary>
    /// Falls back to otherwise when the option is absent; a value that is not an integer makes
    /// int.Parse throw.
    /// </summary>
    private static int Option(string name, int otherwise)
    {
        return options.TryGetValue(name, out string v) ? int.Parse(v) : otherwise;
    }

    /// <summary>Sets a GameManager field: an int, a bool or an int array written a,b,c.</summary>
    private static bool SetField(string name, string value)
    {
        // GetField without binding flags finds public fields only and matches case-sensitively, so
        // "Stage=5" returns false and becomes an option.
        FieldInfo f = typeof(GameManager).GetField(name);
        if (f == null)
        {
            return false;
        }
        if (f.FieldType == typeof(int[]))
        {
            // "1,2,3" becomes new int[] { 1, 2, 3 }; the whole array is replaced, so its length
            // follows the argument, not the field's starting size.
            f.SetValue(null, value.Split(',').Select(int.Parse).ToArray());
        }
        else
        {
            // Converts with the invariant culture, so "true" sets a bool and "12" an int; text the
            // field type cannot parse throws.
            f.SetValue(null, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
        }
        return true;
    }

    private static void Battle()
    {
        // The -1 defaults for lose and pause never equal t, which counts from 1, so without those
        // options neither event fires.
        int seconds = Option("seconds", 60), lose = Option("lose", -1), pause = Option("pause", -1);
        // Read from the state at launch, before the scene exists, so a stage=... or Tutorial=...
        // argument decides it.
        bool tutorial = GameManager.Tutorial == 0 && GameManager.stage < 80;
        UIGamePlayController battle = Scenes.Battle();
        Start(battle.gameObject);
        for (int t = 1; t <= seconds; t++)
        {
            Host.Run(1f);
            if (tutorial && t == 3)
            {
                battle.StartInstanceStage1();
            }
            if (t == lose)
            {
                battle.Lose();
            }
            if (t == pause)
            {
                battle.gameObject.SendMessage("OnclickPause");
            }
            // Resume comes exactly one second after pause and finds the SystemPause object by type
            // at that moment.
            if (t == pause + 1)
            {
                UnityEngine.Object.FindObjectOfType<SystemPause>().gameObject.SendMessage("OnclickResume");
            }
            if (values.Contains("rate") && UniRate.Instance.TapRate())
            {
                Console.WriteLine(t + "s: the player taps Rate");
            }
            // The hits are skipped in any second where time is frozen or the game is stopped.
            if (Time.timeScale > 0f && !GameManager.isStop)
            {
                // ToArray copies the list first, so enemies added to or removed from AllEnemy
                // during the hits do not break the loop.
                foreach (GameObject enemy in GameManager.AllEnemy.ToArray())
                {
                    enemy.GetComponent<EnemyController>().Hit_Player(50, 0, false, false);
                }
            }
            Report(t + "s");
        }
    }

    private static void Upgrade()
    {
        DialogUpgradeController dialog = Scenes.Upgrade(Option("type", 0), Option("id", 0));
        Start(dialog.gameObject);
        Host.Run(0.6f);
        Report("open");
        // The bound is checked on every pass, and the Unity object test on dialog turns false once
        // it is destroyed, so clicks stop early if the dialog goes away.
        for (int i = 1; i <= Option("clicks", 0) && dialog; i++)
        {
            dialog.gameObject.SendMessage("OnclickUpgrade");
            Host.Run(0.1f);
            Report("click " + i);
        }
        if (values.Contains("close") && dialog)
        {
            dialog.gameObject.SendMessage("OnclickClose");
            Host.Run(0.6f);
            Report("close");
        }
    }

    private static void Shop()
    {
        PlayerShopController preview = Scenes.Shop(Option("type", 6));
        Start(preview.gameObject);
        for (int i = 1; i <= 12; i++)
        {
            Host.Run(0.25f);
            Report(i * 0.25f + "s");
        }
        // Deactivating and then reactivating runs the components' disable and enable callbacks
        // again; the four steps after it show what that restarts.
        preview.gameObject.SetActive(false);
        preview.gameObject.SetActive(true);
        Report("re-enabled");
        for (int i = 1; i <= 4; i++)
        {
            Host.Run(0.25f);
            Report("re-enabled +" + i * 0.25f + "s");
        }
    }

    /// <summary>Physics' part: the effect touches each other collider within 1 unit of it.</summary>
    private static void Skill()
    {
        // Each value is read as an x position in the invariant culture; a word that is not a
        // number throws.
        float[] xs = values.Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        CompleteAnim skill = Scenes.Skill(Option("isR", 0) == 1, Option("damage", 50), Option("type", 0), xs);
        Start(skill.gameObject);
        Host.Run(Host.Step);
        foreach (GameObject go in Host.Scene.ToArray())
        {
            var collider = go.GetComponent<Collider2D>();
            // Contact is judged on x alone. With the skill at x 0 and values 0.5 1 -3, only the
            // Body at 0.5 is touched, since 1 is not strictly under 1. The skill's own collider is
            // skipped.
            if (collider != null && go != skill.gameObject && Mathf.Abs(go.transform.position.x - skill.transform.position.x) < 1f)
            {
                skill.gameObject.SendMessage("OnTriggerEnter2D", collider);
            }
        }
        Report("contact");
        Host.Run(1f);
        Report("1s");
    }

    private static void Clothes()
    {
        EnemyEquipmentClothes clothes = Scenes.Clothes(values.ToArray());
        Start(clothes.gameObject);
        clothes.Equipment(Option("idSkin", 0));
        Report("Equipment(" + Option("idSkin", 0) + ")");
    }

    private static void Start(GameObject root)
    {
        // The baseline is taken while the root is still inactive, so everything its activation
        // creates or changes shows in the "start" report.
        seen = Snapshot();
        root.SetActive(true);
        Report("start");
    }

    /// <summary>Prints each value that changed since the last report.</summary>
    private static void Report(string when)
    {
        Dictionary<string, string> now = Snapshot();
        foreach (KeyValuePair<string, string> kv in now)
        {
            // A key missing from the last snapshot prints with "+" and its value; one whose text
            // differs prints "old -> new".
            if (!seen.TryGetValue(kv.Key, out string old))
            {
                Console.WriteLine(when + ": + " + kv.Key + " = " + kv.Value);
            }
            else if (old != kv.Value)
            {
                Console.WriteLine(when + ": " + kv.Key + ": " + old + " -> " + kv.Value);
            }
        }
        // Keys ending in "]" belong to components and are left out of removals, so a removed
        // object is reported once, by its path.
        foreach (string gone in seen.Keys.Where(k => !now.ContainsKey(k) && !k.EndsWith("]")))
        {
            int slash = gone.LastIndexOf('/');
            // A removed object prints only when it has no parent or its parent survives. If
            // "UIGamePlay/Stage" goes while "UIGamePlay" stays, it prints; if both go, only
            // "UIGamePlay" does.
            if (slash < 0 || now.ContainsKey(gone.Substring(0, slash)))
            {
                Console.WriteLine(when + ": - " + gone);
            }
        }
        seen = now;
    }

    private static Dictionary<string, string> Snapshot()
    {
        var s = new Dictionary<string, string>();
        foreach (FieldInfo f in typeof(GameManager).GetFields())
        {
            object v = f.GetValue(null);
            // An int array prints its items joined with commas, any other collection only its
            // count, such as "3 items", and anything else its ToString.
            s["GameManager." + f.Name] = v is int[] a ? string.Join(",", a) : v is ICollection c ? c.Count + " items" : v.ToString();
        }
        s["Time.timeScale"] = Time.timeScale.ToString(CultureInfo.InvariantCulture);
        foreach (GameObject go in Host.Scene)
        {
            // Names containing "(Clone)" get the instance id appended, so several clones of one
            // prefab keep separate keys.
            string path = go.name + (go.name.Contains("(Clone)") ? "#" + go.GetInstanceID() : "");
            // Parent names are prefixed up to the root, giving keys such as
            // "UIGamePlay/BtnSpecial/Zodiac".
            for (Transform p = go.transform.parent; p != null; p = p.parent)
            {
                path = p.gameObject.name + "/" + path;
            }
            // activeSelf is the object's own flag, so a child of an inactive parent can still show
            // "active".
            s[path] = go.activeSelf ? "active" : "inactive";
            foreach (Component c in go.GetComponents<Component>())
            {
                string shown = Show(c);
                if (shown != null)
                {
                    s[path + " [" + c.GetType().Name + "]"] = shown;
                }
            }
        }
        return s;
    }

    private static string Show(Component c)
    {
        // Cases are tried in order and the first match wins, so the order decides the text a
        // component gets; unlisted types return null and are left out of the snapshot.
        switch (c)
        {
            case Transform t:
                return "at " + t.position + " scale " + t.localScale + " rotation " + t.rotation;
            case tk2dTextMesh text:
                return "\"" + text.text + "\"";
            case tk2dClippedSprite clip:
                return "clip y " + clip.ClipRect.y.ToString("0.###", CultureInfo.InvariantCulture) + " " + clip.color;
            case tk2dSprite sprite:
                return sprite.spriteName + " " + sprite.color;
            case AudioSource audio:
                return audio.clip + (audio.isPlaying ? " playing" : "") + (audio.mute ? " muted" : "") + " one-shots [" + string.Join(", ", audio.oneShots) + "]";
            case EnemyController enemy:
                return "hp " + enemy.hp;
            case Rigidbody2D body:
                return "force " + body.force;
            // Box and 2D colliders show only whether they are enabled.
            case Behaviour collider when c is BoxCollider || c is Collider2D:
                return collider.enabled ? "enabled" : "disabled";
            case ParticleSystemRenderer particle:
                return "material " + particle.material;
            case SkeletonAnimation skeleton when skeleton.skeletonDataAsset.animations.Length > 0:
                return "animation " + skeleton.AnimationName;
            case EnemyEquipmentClothes clothes:
                // Pairs each clothes slot with the attachment that slot holds right now in the
                // skeleton of the same object's SkeletonRenderer.
                return string.Join("; ", clothes.attachments.Select(p => p.slot1 + ": " + Show(c.GetComponent<SkeletonRenderer>().skeleton.FindSlot(p.slot1).Attachment)));
        }
        return null;
    }

    private static string Show(Attachment a)
    {
        if (a == null)
        {
            return "none";
        }
        // A region attachment adds its size to three decimals, e.g. "hat 40 x 30"; other
        // attachments show only their name.
        return a is RegionAttachment r ? string.Format(CultureInfo.InvariantCulture, "{0} {1:0.###} x {2:0.###}", a.Name, r.Width, r.Height) : a.Name;
    }
}
