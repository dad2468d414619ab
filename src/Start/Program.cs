// The start: builds what the scenes held, loads scene 0 (or the scene named on the command line) and
// reads commands, one a line, until quit, end of input or Application.Quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// Every input command sets simulated Input or button state and then calls EngineHost.Step, so
    /// the scene only sees a change once a frame has run.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Only the first argument is used, as a scene name; any further arguments are ignored.
            Boot(args.Length > 0 ? args[0] : null);
            string line;
            // QuitRequested is checked before ReadLine, so a quit raised during Boot or by the
            // last command ends the loop without waiting for another line.
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Command(line, Console.Out))
                {
                    break;
                }
            }
        }

        // Persistent objects, prefabs, content and scenes, then the first scene.
        public static void Boot(string sceneName = null)
        {
            Make.Init();
            Content.Records();
            Prefabs.Register();
            Content.Build();
            Scenes.Register();
            Persistent.Build();
            // An empty name is treated like a missing one, so it loads index 0.
            if (string.IsNullOrEmpty(sceneName))
            {
                Application.LoadLevel(0);
            }
            else
            {
                Application.LoadLevel(sceneName);
            }
            // One frame runs after the load, so the first command acts on a scene that has been
            // stepped once.
            EngineHost.Step();
        }

        // One command; false on quit.
        public static bool Command(string line, TextWriter output)
        {
            // Runs of spaces and tabs count as one separator, so "  drag   Hook 40 0" gives the
            // words drag, Hook, 40 and 0.
            string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines, and lines whose first word starts with "#", are skipped and keep the
            // loop going; "key A #x" is not skipped.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            // The second word names the target. Later words are ignored except by drag, and a
            // missing name becomes the empty string.
            string name = words.Length > 1 ? words[1] : string.Empty;
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    // Text that does not parse becomes 0, so "wait abc" runs EngineHost.Run(0).
                    EngineHost.Run(Number(name));
                    break;
                case "show":
                    // Show ends each line itself, so nothing extra is written here.
                    output.Write(Show());
                    break;
                case "key":
                    Key(name, output);
                    break;
                case "click":
                case "down":
                case "up":
                    Item(words[0], name, output);
                    break;
                case "tap":
                    // A tap is a drag with no offset, which Drag runs in one step instead of
                    // eight.
                    Drag(name, 0, 0, output);
                    break;
                case "drag":
                    // A missing offset counts as 0, so "drag Hook 100" moves 100 pixels right and
                    // none up.
                    Drag(name, Number(words.Length > 2 ? words[2] : "0"), Number(words.Length > 3 ? words[3] : "0"), output);
                    break;
                default:
                    // An unknown command is reported with the whole line, and reading goes on.
                    output.WriteLine("unknown command: " + line);
                    break;
            }
            // A command that asked the host to quit returns false here, and that ends Main.
            return !EngineHost.QuitRequested;
        }

        /// <summary>
        /// Parsing uses the invariant culture, so "1.5" reads the same in any locale; text that
        /// fails to parse, including an empty string, gives 0.
        /// </summary>
        static float Number(string text)
        {
            float value;
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        // Down for one frame, then up.
        static void Key(string name, TextWriter output)
        {
            KeyCode code;
            // The match ignores case, so "space" finds KeyCode.Space.
            if (!Enum.TryParse(name, true, out code))
            {
                output.WriteLine("unknown key: " + name);
                return;
            }
            // The key is held for exactly one frame, then released and stepped again, so both the
            // press frame and the release frame run.
            Input.SetKey(code, true);
            EngineHost.Step();
            Input.SetKey(code, false);
            EngineHost.Step();
        }

        static void Item(string what, string name, TextWriter output)
        {
            // Find is asked to prefer an object with a tk2dUIItem. If the only active match has
            // none, item is null and the command reports "no button".
            GameObject go = Find(name, true);
            tk2dUIItem item = go == null ? null : go.GetComponent<tk2dUIItem>();
            if (item == null)
            {
                output.WriteLine("no button: " + name);
                return;
            }
            // This is reached only from click, down and up, so any value other than click or down
            // means up.
            if (what == "click")
            {
                item.SimulateClick();
            }
            else if (what == "down")
            {
                item.SimulateDown();
            }
            else
            {
                item.SimulateRelease();
            }
            EngineHost.Step();
        }

        // A finger and the mouse press where the object is on screen, move by dx, dy pixels over a
        // few frames, and lift.
        static void Drag(string name, float dx, float dy, TextWriter output)
        {
            // Any active object of that name will do here, with or without a button.
            GameObject go = Find(name, false);
            if (go == null || Camera.main == null)
            {
                output.WriteLine("nothing to touch: " + name);
                return;
            }
            // The press starts at the object's world position as the main camera projects it into
            // pixels.
            Vector3 start = Camera.main.WorldToScreenPoint(go.transform.position);
            // A tap runs frames for i = 0 and 1, both at the start point. A drag runs nine frames:
            // with dx = 80 the offsets are 0, 10, 20 and so on up to 80.
            int steps = (dx == 0 && dy == 0) ? 1 : 8;
            for (int i = 0; i <= steps; i++)
            {
                float k = (i == 0) ? 0 : (float)i / steps;
                Vector3 at = start + new Vector3(dx * k, dy * k, 0);
                // Finger 0 is reported as Moved on every frame, the first one included, and the
                // mouse button is held at the same point.
                Input.SetTouches(new Touch { fingerId = 0, position = at, phase = TouchPhase.Moved });
                Input.SetMouse(at, true);
                EngineHost.Step();
            }
            // The touches are cleared and the mouse is released at the end point, start plus (dx,
            // dy), then two more frames run.
            Input.SetTouches();
            Input.SetMouse(start + new Vector3(dx, dy, 0), false);
            EngineHost.Step();
            EngineHost.Step();
        }

        // The first active object of that name (one with a tk2dUIItem first when asked).
        public static GameObject Find(string name, bool wantItem)
        {
            // The search is depth first, each root before its children. It returns the first
            // active match that meets the request; otherwise it returns the first active match
            // that has no tk2dUIItem, or null.
            GameObject found = null;
            foreach (GameObject root in EngineHost.SceneObjects())
            {
                foreach (Transform t in Walk(root.transform))
                {
                    // activeInHierarchy is false when any ancestor is inactive, so objects under a
                    // disabled parent are never found.
                    if (t.name != name || !t.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    if (!wantItem || t.GetComponent<tk2dUIItem>() != null)
                    {
                        return t.gameObject;
                    }
                    // Only the earliest such match is kept as the fallback.
                    found = found ?? t.gameObject;
                }
            }
            return found;
        }

        /// <summary>
        /// Yields the transform, then each child's subtree in child-index order, nesting one
        /// iterator for each level of depth.
        /// </summary>
        static IEnumerable<Transform> Walk(Transform t)
        {
            yield return t;
            for (int i = 0; i < t.childCount; i++)
            {
                foreach (Transform c in Walk(t.GetChild(i)))
                {
                    yield return c;
                }
            }
        }

        // The scene's name, then each active object that shows something.
        public static string Show()
        {
            var sb = new StringBuilder();
            // The first line names the loaded scene.
            sb.AppendLine("scene " + Application.loadedLevelName);
            foreach (GameObject root in EngineHost.SceneObjects())
            {
                foreach (Transform t in Walk(root.transform))
                {
                    // Continuing skips only this transform. Walk still yields its children, and
                    // they are tested on their own.
                    if (!t.gameObject.activeInHierarchy || !OnScreen(t))
                    {
                        continue;
                    }
                    string what = Shows(t.gameObject);
                    if (what.Length > 0)
                    {
                        Vector3 p = t.position;
                        // Each line is two spaces, the name, x and y with at most two decimals,
                        // then the parts from Shows; x = -3 and y = 2.5 print "(-3, 2.5)". z is
                        // not printed.
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} ({1:0.##}, {2:0.##}){3}", t.name, p.x, p.y, what));
                    }
                }
            }
            return sb.ToString();
        }

        // Inside the main camera's view and not scaled to nothing.
        static bool OnScreen(Transform t)
        {
            // The transform and each of its ancestors are checked, and an exact zero local scale
            // on x or y anywhere in that chain hides it.
            for (Transform p = t; p != null; p = p.parent)
            {
                if (p.localScale.x == 0 || p.localScale.y == 0)
                {
                    return false;
                }
            }
            Camera camera = Camera.main;
            if (camera == null)
            {
                // Without a main camera, every object that passed the scale test counts as on
                // screen.
                return true;
            }
            Vector3 v = camera.WorldToViewportPoint(t.position);
            // z > 0 means the point is in front of the camera. x and y may run 5% past the
            // viewport edges, so x = 1.03 counts and x = 1.06 does not.
            return v.z > 0 && v.x > -0.05f && v.x < 1.05f && v.y > -0.05f && v.y < 1.05f;
        }

        /// <summary>
        /// Each part starts with a space; an empty result makes Show leave the object out.
        /// </summary>
        static string Shows(GameObject go)
        {
            string what = string.Empty;
            tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
            if (text != null && text.enabled)
            {
                // Newlines become spaces, so each object stays on one output line.
                what += " text \"" + text.CommittedText.Replace("\n", " ") + "\"";
            }
            tk2dSprite sprite = go.GetComponent<tk2dSprite>();
            if (sprite != null && sprite.enabled && sprite.CurrentSprite != null)
            {
                what += " sprite " + sprite.CurrentSprite.name;
            }
            SmoothMoves.BoneAnimation bones = go.GetComponent<SmoothMoves.BoneAnimation>();
            if (bones != null && bones.enabled)
            {
                what += " bones " + Clip(bones);
            }
            Animation animation = go.GetComponent<Animation>();
            if (animation != null && animation.isPlaying)
            {
                // Every enabled state is listed, so one object can show several animations.
                foreach (AnimationState state in animation)
                {
                    if (state.enabled)
                    {
                        what += " animation " + state.name;
                    }
                }
            }
            return what;
        }

        static string Clip(SmoothMoves.BoneAnimation bones)
        {
            // The material swapped in for the first one (a character's dress), if any.
            Material dress = bones.mSwappedMaterials.Count > 0 ? bones.mSwappedMaterials[0] : null;
            return (bones.CurrentClipName ?? "none") + (dress != null ? " material " + dress.name : "");
        }
    }
}
