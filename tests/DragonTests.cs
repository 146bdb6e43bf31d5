/*
 * Feeds typed command scripts to Host.Run and checks what the host prints. Clips keeps only the
 * clip-change lines, which ShowClip writes only when the playing clip's name differs from the last
 * one printed, so a clip that repeats in a row shows once. The box lines show which pad button a
 * click point hit. Each new Host clears the quit and screenshot requests, so one script's quit
 * does not end the next script.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Runs the creature through the example's host, with the commands that a user types, and reads
/// what it prints. The engine's stand-in keeps its state in statics, so the tests share one class
/// and run one at a time.
/// </summary>
public class DragonTests
{
    /// <summary>
    /// Listed in sorted order so that it can be compared directly with the sorted distinct clips
    /// below.
    /// </summary>
    private const string ForwardLoops = "Float01 Float02 Float03 Fly01 Fly02";

    private static string Run(string commands)
    {
        StringWriter output = new StringWriter();
        Host.Run(new StringReader(commands), output);
        return output.ToString();
    }

    /// <summary>
    /// The clip changes that the host printed, as (time, clip) pairs.
    /// </summary>
    private static List<(float time, string clip)> Clips(string output)
    {
        // Trim removes a trailing '\r' left by splitting on '\n' alone, and the time is the text
        // before the two spaces that ShowClip writes.
        return output.Split('\n')
            .Where(line => line.Contains(" s  "))
            .Select(line => line.Trim().Split(" s  "))
            .Select(parts => (float.Parse(parts[0], CultureInfo.InvariantCulture), parts[1]))
            .ToList();
    }

    [Fact]
    public void StartCutsStillTrimsTransitionsAndIdlesInTurns()
    {
        StringWriter output = new StringWriter();
        // Built directly rather than through Run so the test can read the Animation's states after
        // Start.
        Host host = new Host(output);

        // TFNormalToStill has 45 frames, so Still keeps frames 0 to 44 and Still2 takes 44 to 119.
        Assert.Equal(44 / 30f, host.animation["Still"].clip.length, 4);
        Assert.Equal(75 / 30f, host.animation["Still2"].clip.length, 4);
        Assert.Equal(43 / 30f, host.animation["TFNormalToStill"].clip.length, 4);
        Assert.Equal(43 / 30f, host.animation["TStillToFNormal"].clip.length, 4);
        Assert.Equal(45 / 30f, host.animation["Float01"].clip.length, 4);

        // At 60 frames per second this is 360 frames, enough for Still and Still2 to take turns
        // twice.
        host.Command("wait 6");
        Assert.Equal(new[] { "Still", "Still2", "Still", "Still2", "Still" }, Clips(output.ToString()).Select(c => c.clip));
    }

    [Theory]
    [InlineData("47 570", "SIGNAL FORWARD LEFT", "TStillToLNormal", "LFNormal")]
    [InlineData("122 570", "SIGNAL FORWARD", "TStillToFNormal", ForwardLoops)]
    [InlineData("197 570", "SIGNAL FORWARD RIGHT", "TStillToRNormal", "RFNormal")]
    [InlineData("47 645", "SIGNAL LEFT", "TStillToLNormal", "LNormal")]
    [InlineData("197 645", "SIGNAL RIGHT", "TStillToRNormal", "RNormal")]
    [InlineData("47 720", "SIGNAL BACK LEFT", "TStillToBNormal", "LBNormal")]
    [InlineData("122 720", "SIGNAL BACK", "TStillToBNormal", "BNormal")]
    [InlineData("197 720", "SIGNAL BACK RIGHT", "TStillToBNormal", "RBNormal")]
    public void EachPadButtonLeavesStillThroughItsTransitionIntoItsLoop(string point, string text, string transition, string loops)
    {
        string output = Run("click " + point + "\nwait 5\n");

        // The signal box comes first, followed by at least one more box.
        Assert.Contains("boxes: " + text + " | ", output);
        List<string> clips = Clips(output).Select(c => c.clip).ToList();
        // The first entry is the clip that Start set, printed before any command.
        Assert.Equal(new[] { "Still", transition }, clips.Take(2));
        Assert.True(clips.Count > 2);
        Assert.All(clips.Skip(2), clip => Assert.Contains(clip, loops.Split(' ')));
    }

    [Fact]
    public void ForwardFlightPlaysEveryForwardLoop()
    {
        // About a hundred picks, so a loop that can be picked is all but sure to show.
        string output = Run("click 122 570\nwait 120\n");

        Assert.Equal(ForwardLoops.Split(' '), Clips(output).Skip(2).Select(c => c.clip).Distinct().OrderBy(c => c));
    }

    [Fact]
    public void StopFromForwardHandsOffToStill2AtItsEventAndRepeatsDoNotRestart()
    {
        // The second forward click and the second stop click repeat the button that is already
        // active; the expected list shows that neither restarts a transition.
        string output = Run("click 122 570\nwait 1\nclick 122 570\nclick 122 645\nwait 5\nclick 122 645\n");

        List<(float time, string clip)> clips = Clips(output);
        Assert.Equal(new[] { "Still", "TStillToFNormal", "TFNormalToStill", "Still2", "Still", "Still2" }, clips.Select(c => c.clip));
        // This gap is shorter than TFNormalToStill's length of 43/30 s, so Still2 starts from an
        // event inside the transition, not when the transition ends.
        Assert.InRange(clips[3].time - clips[2].time, 1.02f, 1.06f);
        Assert.EndsWith("boxes: SIGNAL STOP | 60.00 FPS", output.Trim());
    }

    [Theory]
    [InlineData("OnSignalRise", "Still", "FRise")]
    [InlineData("OnSignalDive", "Still", "TStillToFDive", "FDive")]
    public void HeightChangesWhatForwardPicks(string signal, params string[] clips)
    {
        // The signal is sent before the click, so the height is already set when the forward
        // button picks a clip.
        string output = Run("send " + signal + "\nclick 122 570\nwait 3\n");

        Assert.Equal(clips, Clips(output).Select(c => c.clip).Distinct());
    }

    [Fact]
    public void FrameRateBoxShowsTheMeanRateOfTheLastInterval()
    {
        // Sixty frames of exactly 1/60 s each.
        Assert.EndsWith("| 60.00 FPS", Run("wait 1\n").Trim());
    }

    [Fact]
    public void XAsksForTheScreenshotAndQuits()
    {
        string[] lines = Run("click 986 37\nwait 1\n").Trim().Split('\n');

        Assert.Equal(@"screenshot: c:\Screenshot.png", lines.Last().Trim());
        // The quit stops Run before it reads wait 1, so only the start clip line, the click's
        // boxes line and the screenshot line are printed.
        Assert.Equal(3, lines.Length);
    }
}
