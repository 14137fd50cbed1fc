/*
 * Turns each input line into an action on the running scenes. The first word picks the command,
 * the second names an object found with GameObject.Find, and the rest is the value. Acting
 * commands end with a shared one-frame step; wait, show, comments, blank lines and unknown words
 * skip it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's commands. Each one that acts runs one frame after it (drag runs three: down, drag, up);
/// wait N runs N frames; show prints every active text and GUI label.
/// </summary>
public static class Commands
{
    public static void Run(string line, TextWriter output)
    {
        // Splitting into at most three parts keeps spaces in the value: "type Name John Smith"
        // gives name "Name" and value "John Smith"; a missing name or value becomes "".
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # do nothing and take no frame.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string name = words.Length > 1 ? words[1] : "";
        string value = words.Length > 2 ? words[2] : "";
        switch (words[0])
        {
            case "wait":
                // Returns so the shared step is not added on top: "wait 3" advances exactly three
                // frames.
                Host.Step(int.Parse(name));
                return;
            case "key":
                // A key name that Input.Key rejects is printed, but the frame after it still runs.
                try { Host.PressKey(Input.Key(name)); }
                catch (ArgumentException e) { output.WriteLine(e.Message); }
                break;
            case "click":
                var button = GameObject.Find(name)?.GetComponent<Button>();
                // A missing object, or one without the component, is only reported; the break
                // still costs one frame, as in the other lookups.
                if (button == null) output.WriteLine("no button " + name);
                else Host.Run(() => { if (!button.Click()) output.WriteLine(name + " is disabled"); });
                break;
            case "tap":
                var tapped = GameObject.Find(name);
                if (tapped == null) { output.WriteLine("no object " + name); break; }
                Host.Run(() =>
                {
                    // Follows a real press: pointer-down handlers, OnMouseDown, pointer-up
                    // handlers, then OnMouseUp, each handler getting a new event data object.
                    foreach (var h in tapped.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData());
                    Host.Send(tapped, "OnMouseDown");
                    foreach (var h in tapped.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
                    Host.Send(tapped, "OnMouseUp");
                });
                break;
            case "type":
                // The text is set at once rather than through Host.Run, and an empty value clears
                // the field.
                var field = GameObject.Find(name)?.GetComponent<TMP_InputField>();
                if (field == null) output.WriteLine("no input field " + name);
                else field.text = value;
                break;
            case "slider":
                // Parsing uses the invariant culture, so "0.5" reads the same under any system
                // locale.
                var slider = GameObject.Find(name)?.GetComponent<Slider>();
                if (slider == null) output.WriteLine("no slider " + name);
                else Host.Run(() => slider.value = float.Parse(value, CultureInfo.InvariantCulture));
                break;
            case "dropdown":
                var dropdown = GameObject.Find(name)?.GetComponent<TMP_Dropdown>();
                if (dropdown == null) output.WriteLine("no dropdown " + name);
                else Host.Run(() => dropdown.value = int.Parse(value));
                break;
            case "drag":
                var dragged = GameObject.Find(name);
                if (dragged == null) { output.WriteLine("no object " + name); break; }
                // Three frames in all: press, step, Mouse X set to the value plus drag, step,
                // release, then the shared step.
                Host.Send(dragged, "OnMouseDown");
                Host.Step();
                Host.SetAxis("Mouse X", float.Parse(value, CultureInfo.InvariantCulture));
                Host.Send(dragged, "OnMouseDrag");
                Host.Step();
                Host.Send(dragged, "OnMouseUp");
                break;
            case "show":
                // Prints only enabled TMP texts on objects that Host reports as active, and
                // returns without stepping.
                foreach (var go in Host.ActiveObjects())
                    foreach (var text in go.GetComponents<TMP_Text>().Where(t => t.enabled))
                        output.WriteLine(go.name + ": " + text.text);
                foreach (var label in Host.GuiLabels) output.WriteLine("GUI: " + label);
                return;
            default:
                output.WriteLine("unknown command " + words[0]);
                return;
        }
        Host.Step();
    }
}
