using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part for the creature: gives it an Animation with one blank placeholder clip
/// for each clip that DragonActions names, adds DragonBehaviour, calls its Start, then runs frames
/// of 1/60 s from typed commands, printing each change of the playing clip and what the boxes show.
/// </summary>
public class Host
{
    public const float FrameTime = 1.0f / 60;

    /// <summary>
    /// The clips of the creature's asset. Each is 1.5 s at 30 fps but Still, which Start cuts after
    /// the length of TFNormalToStill, so it must be the longer.
    /// </summary>
    private static readonly string[] clipNames = {
        "Still", "Float01", "Float02", "Float03", "Fly01", "Fly02", "FRise", "FDive",
        "LNormal", "RNormal", "BNormal", "LFNormal", "LF_Rise", "LFDive", "RFNormal", "RFRise", "RFDive",
        "LBNormal", "RBNormal", "TBNormalToFNormal", "TBNormalToStill", "TFNormalToBNormal",
        "TFNormalToFDive", "TFNormalToLNormal", "TFNormalToRNormal", "TFNormalToStill",
        "TLBNormalLNormal", "TLNormalToFNormal", "TLNormalToLBNormal", "TLNormalToRNormal",
        "TLNormalToStill", "TLNormalToStillToRNor", "TRBNormalRNormal", "TRNormalToFNormal",
        "TRNormalToLNormal", "TRNormalToRBNormal", "TRNormalToStill", "TRNormalToStillToLNor",
        "TStillToBNormal", "TStillToFDive", "TStillToFNormal", "TStillToLNormal", "TStillToRNormal"
    };

    public readonly GameObject creature = new GameObject();
    public readonly Animation animation;
    private readonly TextWriter output;
    private float time;
    private string playing;

    public Host(TextWriter output)
    {
        this.output = output;
        // A new run has asked for nothing yet.
        Application.screenshotFile = null;
        Application.quitRequested = false;

        animation = creature.AddComponent<Animation>();
        foreach (string name in clipNames)
        {
            animation.AddClip(new AnimationClip { length = name == "Still" ? 4.0f : 1.5f, frameRate = 30 }, name);
        }
        creature.AddComponent<DragonBehaviour>();
        creature.SendMessage("Start");
        ShowClip();
    }

    /// <summary>
    /// One frame in the engine's order: Update, the animation step, OnGUI with the click, if any.
    /// </summary>
    public void Frame((float x, float y)? click)
    {
        Time.deltaTime = FrameTime;
        creature.SendMessage("Update");
        animation.Step(Time.deltaTime);
        time += Time.deltaTime;

        GUI.click = click;
        GUI.boxes.Clear();
        creature.SendMessage("OnGUI");
        ShowClip();
    }

    public void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : string.Empty)
        {
            case "click":
                Frame((Number(words[1]), Number(words[2])));
                break;
            case "wait":
                for (int n = (int)Math.Round(Number(words[1]) / FrameTime); n > 0; n--)
                {
                    Frame(null);
                }
                break;
            case "send":
                creature.SendMessage(words[1]);
                ShowClip();
                break;
            default:
                throw new FormatException();
        }
        output.WriteLine("boxes: " + string.Join(" | ", GUI.boxes));
    }

    public static void Run(TextReader input, TextWriter output)
    {
        Host host = new Host(output);
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            try
            {
                host.Command(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                output.WriteLine("commands: click X Y, wait SECONDS, send NAME");
            }
        }
        if (Application.screenshotFile != null)
        {
            output.WriteLine("screenshot: " + Application.screenshotFile);
        }
    }

    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private void ShowClip()
    {
        string name = animation.playing?.name ?? "(none)";
        if (name != playing)
        {
            playing = name;
            output.WriteLine(time.ToString("F2", CultureInfo.InvariantCulture) + " s  " + name);
        }
    }
}
