/*
 * Adds an on-screen control pad to the dragon actions. A three by three grid of IMGUI buttons
 * sends the inherited movement signals and labels the last one pressed, while Update measures an
 * averaged frame rate shown in a box. Start runs the base clip setup before sending the first stop
 * and normal-height signals, and a corner button saves a screenshot and quits.
 */
using UnityEngine;

public class DragonBehaviour : DragonActions
{
    /// <summary>
    /// Seconds between FPS readouts; Start and each readout reload timeleft from it.
    /// </summary>
    public float updateInterval = 0.5f;
    /// <summary>
    /// accum sums per-frame rates and frames counts them over the current interval; both reset at
    /// each readout.
    /// </summary>
    private float accum;
    private int frames;
    private float timeleft;

    private string strFPS;
    private string strSignalText = string.Empty;

    private int joystickX;
    private int joystickY;
    private int buttonSize = 75;

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds timeScale / deltaTime, its momentary rate. Example: over a 0.5 s
        // interval of 30 frames of 1/60 s at timeScale 1, accum reaches 1800 and frames 30, giving
        // 60.00 FPS.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // strFPS stays unassigned until the first interval has passed.
        if (timeleft <= 0.0f)
        {
            float fps = accum / frames;
            strFPS = string.Format("{0:F2} FPS", fps);
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }

    protected override void Start()
    {
        // base.Start must run first: it splits Still and registers the events that the clip played
        // by OnSignalStop relies on.
        base.Start();

        joystickX = 10;
        // Places the 3 by 3 pad of buttonSize squares 10 px above the bottom-left corner. With a
        // 768 px screen and 75 px buttons, joystickY is 768 - 225 - 10 = 533. It is computed once,
        // so a later resize does not move the pad.
        joystickY = Screen.height - buttonSize * 3 - 10;

        timeleft = updateInterval;

        // stMovement starts at 0, so this stop is not skipped and plays Still through
        // OnSignalStop's default case; OnSignalNormal then moves stHeight from 0 to SIGNAL_NORMAL.
        OnSignalStop();
        OnSignalNormal();
    }

    void OnGUI()
    {

        // GUI.Button returns true in the pass where it is clicked, so each signal goes out once
        // per click, and the OnSignal methods ignore repeats of the current direction. The top row
        // holds the forward signals, the middle row left, stop and right, and the bottom row the
        // back signals; the diagonal corners have no label.
        if (GUI.Button(new Rect(joystickX, joystickY, buttonSize, buttonSize), string.Empty))
        {
            OnSignalForwardLeft();
            strSignalText = "SIGNAL FORWARD LEFT";
        }

        if (GUI.Button(new Rect(joystickX + buttonSize, joystickY, buttonSize, buttonSize), "UP"))
        {
            OnSignalForward();
            strSignalText = "SIGNAL FORWARD";
        }

        if (GUI.Button(new Rect(joystickX + buttonSize * 2, joystickY, buttonSize, buttonSize), string.Empty))
        {
            OnSignalForwardRight();
            strSignalText = "SIGNAL FORWARD RIGHT";
        }

        if (GUI.Button(new Rect(joystickX, joystickY + buttonSize, buttonSize, buttonSize), "LEFT"))
        {
            OnSignalLeft();
            strSignalText = "SIGNAL LEFT";
        }

        if (GUI.Button(new Rect(joystickX + buttonSize, joystickY + buttonSize, buttonSize, buttonSize), "STOP"))
        {
            OnSignalStop();
            strSignalText = "SIGNAL STOP";
        }

        if (GUI.Button(new Rect(joystickX + buttonSize * 2, joystickY + buttonSize, buttonSize, buttonSize), "RIGHT"))
        {
            OnSignalRight();
            strSignalText = "SIGNAL RIGHT";
        }

        if (GUI.Button(new Rect(joystickX, joystickY + buttonSize * 2, buttonSize, buttonSize), string.Empty))
        {
            OnSignalBackLeft();
            strSignalText = "SIGNAL BACK LEFT";
        }

        if (GUI.Button(new Rect(joystickX + buttonSize, joystickY + buttonSize * 2, buttonSize, buttonSize), "BACK"))
        {
            OnSignalBack();
            strSignalText = "SIGNAL BACK";
        }

        if (GUI.Button(new Rect(joystickX + buttonSize * 2, joystickY + buttonSize * 2, buttonSize, buttonSize), string.Empty))
        {
            OnSignalBackRight();
            strSignalText = "SIGNAL BACK RIGHT";
        }

        // Top-right button: saves a screenshot to a fixed path, then asks the application to quit.
        if (GUI.Button(new Rect(Screen.width - buttonSize, 0, buttonSize, buttonSize), "X"))
        {
            Application.CaptureScreenshot(@"c:\Screenshot.png");
            Application.Quit();
        }

        // Sits 20 px above the pad, so it moves with joystickY.
        GUI.Box(new Rect(10, joystickY - 20, buttonSize * 3, 20), strSignalText);
        GUI.Box(new Rect(10, 30, 200, 20), strFPS);
    }
}
