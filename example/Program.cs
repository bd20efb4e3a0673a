// The start: does the engine's part (builds the scene objects that the scripts look up, adds GameEntry,
// runs the frame loop) and plays the game from typed commands: tap, click PATH, wait SECONDS, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// One frame of game time; tap and click each run one such frame, and wait runs seconds / FRAME
    /// of them, e.g. wait 1 runs 60.
    /// </summary>
    const float FRAME = 1f / 60;
    /// <summary>
    /// Shared z for the ball and DiamondParent, so an object placed under DiamondParent at local z
    /// 0 sits at the ball's depth.
    /// </summary>
    const float BALL_Z = -1.75f;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Run(line);
    }

    // Builds the scene in an order that lets each Awake find what it needs, then runs the first frame.
    public static void Start()
    {
        new GameObject("Main Camera");
        new GameObject("BackGround");
        GameObject pillar = new GameObject("Pillar");
        GameObject baseObj = Child(pillar, "Base", new Vector3(0, -10, 0));
        baseObj.tag = "Base";
        baseObj.transform.localScale = new Vector3(6, 0.5f, 6);
        baseObj.AddComponent<BoxCollider>();

        GameObject ball = new GameObject("Ball");
        ball.transform.localPosition = new Vector3(0, 5, BALL_Z);
        ball.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        Child(ball, "Sphere", Vector3.zero).AddComponent<MeshRenderer>();
        Child(ball, "Electro", Vector3.zero).AddComponent<ParticleSystem>();
        GameObject fireworks = Child(ball, "Fireworks", Vector3.zero);
        fireworks.AddComponent<ParticleSystem>();
        fireworks.SetActive(false);
        Child(ball, "Trail", Vector3.zero).AddComponent<ParticleSystem>();
        GameObject buff = Child(ball, "Buff", Vector3.zero);
        for (int i = 1; i <= 3; i++) Child(buff, "Buff" + i, Vector3.zero).AddComponent<ParticleSystem>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<Ball>();

        new GameObject("ObstacleParent");
        new GameObject("DiamondParent").transform.localPosition = new Vector3(0, 0, BALL_Z);

        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<AudioSource>();
        manager.AddComponent<AudioSource>();
        manager.AddComponent<SoundManager>();
        manager.AddComponent<FPSShower>();
        manager.AddComponent<MessageRev>();
        manager.AddComponent<GameEntry>();
        EngineHost.RunFrame(FRAME);
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        // false keeps the child's local values rather than its world ones, so the localPosition
        // set next is relative to the parent.
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    // Runs one typed command.
    public static void Run(string line)
    {
        // At most two parts, the command and the rest, so a PATH may itself contain spaces; an
        // empty line gives one empty word.
        string[] words = line.Trim().Split(' ', 2);
        switch (words[0])
        {
            case "tap":
                EngineHost.Tap();
                EngineHost.RunFrame(FRAME);
                break;
            case "click":
                GameObject target = words.Length > 1 ? Find(words[1].Trim()) : null;
                // A path that matches nothing only prints a note, but the frame below still runs.
                if (target == null) Console.WriteLine("no shown object at: " + (words.Length > 1 ? words[1] : ""));
                else EngineHost.Click(target);
                EngineHost.RunFrame(FRAME);
                break;
            // A wait with no number, or one that does not parse, misses this case and falls to
            // default, which prints the command list.
            case "wait" when words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // Rounded to whole frames: wait 0.5 runs 30, wait 0.005 rounds 0.3 to 0 and runs
                // none, and a negative time also runs none.
                int frames = (int)Math.Round(seconds / FRAME);
                for (int i = 0; i < frames; i++) EngineHost.RunFrame(FRAME);
                break;
            case "show":
                foreach (GameObject view in ShownViews())
                {
                    Console.WriteLine(view.name);
                    Show(view.transform, "");
                }
                break;
            case "":
                break;
            default:
                Console.WriteLine("commands: tap | click PATH | wait SECONDS | show | quit");
                break;
        }
    }

    // The shown screens, the top layer first.
    static List<GameObject> ShownViews()
    {
        var views = new List<GameObject>();
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas == null) return views;
        // Walks the Canvas children and each layer's children from last to first, so later
        // siblings come first; a view counts when it is active itself.
        for (int i = canvas.transform.childCount - 1; i >= 0; i--)
        {
            Transform layer = canvas.transform.GetChild(i);
            for (int j = layer.childCount - 1; j >= 0; j--)
                if (layer.GetChild(j).gameObject.activeSelf) views.Add(layer.GetChild(j).gameObject);
        }
        return views;
    }

    // Prints each active object under t that has a Text, an Image or a click handler, one a line with its path.
    static void Show(Transform t, string prefix)
    {
        // Counts every child of each name, inactive ones too, so the [n] suffix printed here
        // matches the count Find makes.
        var seen = new Dictionary<string, int>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            seen[child.name] = seen.TryGetValue(child.name, out int n) ? n + 1 : 1;
            if (!child.gameObject.activeSelf) continue;
            // The first child of a name prints bare and later ones as Name[2], Name[3] and so on.
            string path = prefix + child.name + (seen[child.name] > 1 ? "[" + seen[child.name] + "]" : "");
            string line = "";
            Text text = child.GetComponent<Text>();
            if (text != null) line += " text=\"" + text.text + "\"";
            Image image = child.GetComponent<Image>();
            if (image != null) line += string.Format(CultureInfo.InvariantCulture, " fill={0:0.##} sprite={1}", image.fillAmount, image.sprite == null ? "none" : image.sprite.name);
            if (child.GetComponent<EventTrigger>() != null) line += " [button]";
            // Only objects with text, an image or a button print, but the recursion below still
            // visits their children; an inactive child is skipped with all it holds.
            if (line != "") Console.WriteLine("  " + path + line);
            Show(child, path + "/");
        }
    }

    // The object at PATH in the shown screens, the top layer first; "Name[2]" is the second sibling of that name.
    public static GameObject Find(string path)
    {
        foreach (GameObject view in ShownViews())
        {
            Transform cur = view.transform;
            foreach (string part in path.Split('/'))
            {
                // A part with no bracket means the first match; "Btn[2]" gives 2 from "2]"
                // trimmed, while a non-number inside brackets makes int.Parse throw.
                int open = part.IndexOf('['), index = open < 0 ? 1 : int.Parse(part.Substring(open + 1).TrimEnd(']'));
                string name = open < 0 ? part : part.Substring(0, open);
                Transform next = null;
                for (int i = 0; i < cur.childCount && next == null; i++)
                    if (cur.GetChild(i).name == name && --index == 0) next = cur.GetChild(i);
                cur = next;
                if (cur == null) break;
            }
            // A path that is missing, or hidden by an inactive ancestor, in this view falls
            // through to the next view.
            if (cur != null && cur.gameObject.activeInHierarchy) return cur.gameObject;
        }
        return null;
    }
}
