// The host program: it does the engine's part for the game. It loads the scene, runs frames at
// Application.targetFrameRate, takes typed taps and keys, and shows the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One Host per run: the field initializer loads the scene, then the constructor runs a first
/// frame, all before Main shows anything.
/// </summary>
public class Host
{
    public readonly GameScene scene = GameScene.Load();
    /// <summary>
    /// Sum of unscaledDeltaTime over every frame run, shown in each screen's header.
    /// </summary>
    float seconds;

    public Host()
    {
        Frame();
    }

    public static void Main()
    {
        Host host = new Host();
        Console.Write(host.Screen());
        string line;
        // Input ends at end of stream or at a line reading quit; blank lines are skipped, and quit
        // is sent after the loop either way, so ExitGame runs in both cases.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim() != "")
            {
                Console.Write(host.Do(line));
            }
        }
        Console.Write(host.Do("quit"));
    }

    public void Frame()
    {
        Engine.Frame();
        seconds += Time.unscaledDeltaTime;
    }

    /// <summary>Carries out one typed command, then shows the screen.</summary>
    public string Do(string line)
    {
        // Splitting drops empty entries and command rejoins the words with single spaces, so tap
        // 2 and buy  3 match tap 2 and buy 3.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = string.Join(" ", words), said = "";
        try
        {
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float wait))
            {
                // Runs round(seconds × targetFrameRate) frames and no extra one: wait 0.5 at 60
                // gives 30 frames; a rate of -1 or 0 runs none.
                for (int frames = (int)Math.Round(wait * Application.targetFrameRate); frames > 0; frames--)
                {
                    Frame();
                }
                return Screen();
            }
            if (words.Length == 2 && words[0] == "tap" && int.TryParse(words[1], out int number))
            {
                said = Tap(number);
            }
            else if (command == "esc")
            {
                Engine.PressKey(KeyCode.Escape);
            }
            else if (command == "quit")
            {
                // quit returns no screen and runs no frame.
                scene.gameManager.ExitGame();
                return "quit\n";
            }
            else if (scene.buttons.ContainsKey(command))
            {
                said = Press(command);
            }
            else
            {
                said = "unknown command: " + command + "\n";
            }
        }
        catch (Exception e)
        {
            said = "error: " + e.GetType().Name + ": " + e.Message + "\n";
        }
        // Every command but wait and quit, unknown ones and errors included, is followed by
        // exactly one frame.
        Frame();
        return said + Screen();
    }

    public List<GameObject> Creatures()
    {
        // Listed in Engine.Live order; both tap n and the #n on the screen index this list, so a
        // number holds only until creatures come or go.
        return Engine.Live.Where(o => o.transform.parent == scene.gameManager.enemiesPack).ToList();
    }

    /// <summary>A bee is tapped through OnMouseDown, the others through their Interact method, as the prefabs' taps are.</summary>
    string Tap(int number)
    {
        List<GameObject> creatures = Creatures();
        if (number < 0 || number >= creatures.Count)
        {
            return "no creature " + number + "\n";
        }
        GameObject creature = creatures[number];
        // The null-conditional calls run only the controller the creature has.
        creature.GetComponent<VagalumeNormalController>()?.VagalumeInteract();
        creature.GetComponent<VagalumeRaroController>()?.VagalumeRaroInteract();
        creature.GetComponent<BorboletaMoneyController>()?.BorboletaMoneyInteract();
        if (creature.GetComponent<AbelhaController>() != null)
        {
            Engine.Send(creature, "OnMouseDown");
        }
        return "";
    }

    /// <summary>A button works while it is on an open screen and interactable; an open popup takes every tap.</summary>
    string Press(string command)
    {
        // When more than one popup is open, the first in this order wins: upgrades, pause, final.
        GameObject popup = new[] { scene.save.popUpUpgrades, scene.gameManager.pausePopUp, scene.gameManager.popUpFinal }.FirstOrDefault(p => p.activeInHierarchy);
        // Example: with the pause popup open, menu picks the pause popup's Menu, since the final
        // popup's Menu is not under it; no match yields a default tuple, whose button is null.
        var (button, tap) = scene.buttons[command].FirstOrDefault(b => b.button.gameObject.activeInHierarchy && b.button.interactable
            && (popup == null || Under(b.button.transform, popup.transform)));
        if (button == null)
        {
            return command + ": no such button is open and enabled\n";
        }
        tap();
        return "";
    }

    /// <summary>
    /// Walks up the parents; an object counts as under itself.
    /// </summary>
    static bool Under(Transform t, Transform ancestor) => t != null && (t == ancestor || Under(t.parent, ancestor));

    static string At(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "at ({0:0.0}, {1:0.0})", p.x, p.y);

    /// <summary>The active objects as a tree, the FPS label, then what was heard, set off or asked since the last screen.</summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "--- {0:0.00} s ---\n", seconds));
        foreach (GameObject root in Engine.Live.Where(o => o.transform.parent == null))
        {
            Show(root, 0, screen);
        }
        foreach (string label in Engine.labels)
        {
            screen.Append("FPS label: " + label + "\n");
        }
        foreach (string happened in Engine.events)
        {
            screen.Append("> " + happened + "\n");
        }
        // Events are cleared once shown, so each appears on one screen only; labels are left as
        // they are.
        Engine.events.Clear();
        return screen.ToString();
    }

    void Show(GameObject o, int depth, StringBuilder screen)
    {
        List<string> parts = new List<string>();
        Text text = o.GetComponent<Text>();
        if (text != null)
        {
            parts.Add("\"" + text.text + "\"");
        }
        if (o.GetComponent<PointsTxt>() != null)
        {
            // Each channel is scaled to 0 to 255 and truncated: red 1 gives FF, 0.5 gives 7F.
            parts.Add(string.Format(CultureInfo.InvariantCulture, "color {0:X2}{1:X2}{2:X2} alpha {3:0.00} {4}",
                (int)(text.color.r * 255), (int)(text.color.g * 255), (int)(text.color.b * 255), text.color.a, At(o.transform.position)));
        }
        Button button = o.GetComponent<Button>();
        if (button != null)
        {
            parts.Add(button.interactable ? "[on]" : "[off]");
            // An enabled Animator on a button is shown as highlighted.
            if (o.GetComponent<Animator>()?.enabled == true)
            {
                parts.Add("highlighted");
            }
        }
        Image image = o.GetComponent<Image>();
        if (image?.sprite != null)
        {
            parts.Add("sprite " + image.sprite.name);
        }
        if (image == scene.gameManager.energyBar)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "fill {0:0.00}", image.fillAmount));
        }
        BackgroundController b = scene.background;
        if (new[] { b.backgroundTras, b.backgroundFront, b.backgroundCeu, b.backgroundCaminho }.Contains(o))
        {
            // Background layers are Images, so image is set here; their texture offset is printed
            // to four places.
            Vector2 offset = image.material.mainTextureOffset;
            parts.Add(string.Format(CultureInfo.InvariantCulture, "offset ({0:0.0000}, {1:0.0000})", offset.x, offset.y));
        }
        if (o.transform.parent == scene.gameManager.enemiesPack)
        {
            parts.Add("#" + Creatures().IndexOf(o) + " " + At(o.transform.position));
        }
        if (o.GetComponent<ParticleEffectController>() != null)
        {
            parts.Add(At(o.transform.position));
        }
        if (o == scene.background.direcionalLight)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "angle {0:0.0}", o.transform.rotation.eulerAngles.x));
        }
        AudioSource source = o.GetComponent<AudioSource>();
        // This reads settings, not playback: any source with a clip and playOnAwake is listed as
        // playing.
        if (source?.clip != null && source.playOnAwake)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "playing {0} pitch {1:0.00}", source.clip.name, source.pitch));
        }
        // Only children active themselves are walked, so a hidden popup and everything under it is
        // left out.
        List<GameObject> children = o.transform.Cast<Transform>().Select(t => t.gameObject).Where(c => c.activeSelf).ToList();
        // An object is printed if it has details, shown children, or neither a script nor a sound
        // source: the FPS object, with only a script, is skipped, as is GameManager, with a script
        // and a clipless source.
        if (parts.Count > 0 || children.Count > 0 || (o.GetComponent<MonoBehaviour>() == null && source == null))
        {
            screen.Append(new string(' ', depth * 2) + o.name + (parts.Count > 0 ? " " + string.Join(" ", parts) : "") + "\n");
        }
        foreach (GameObject child in children)
        {
            Show(child, depth + 1, screen);
        }
    }
}
