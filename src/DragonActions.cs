/*
 * Drives a legacy Animation component through a flight state machine: public OnSignal methods
 * store a movement or height state, pick a clip suited to the change of movement, and cross-fade
 * to it from its start. Start prepares the clips once. It splits the idle clip in two and, for
 * each clip table it lists, attaches an animation event that calls one of the _EventOn methods at
 * a set point in the clip. Those callbacks read the current movement and height state and queue
 * the next looping clip, so a direction keeps playing until another signal arrives. The static
 * string tables tie each clip name to its callback and its event time.
 */
using UnityEngine;

public class DragonActions : MonoBehaviour
{
    // ANIMATIONS DATA STEP
    //
    // #1 DEFINE MOVEMENT SIGNALS AS CONST
    // #2 DEFINE HEIGHT SIGNALS AS CONST
    // #3 DEFINE A NAME OF ALL MOVEMENT ANIMATIONS
    //    - 1ST NAME: THAT NAME IS WHAT LOADED BY SCRIPT
    //    - 2ND NAME, SO ON: NAMES ARE USED FOR REGISTER EVENT
    //    FORMAT: ["STRING","STRING","STRING", ...]
    // #4 DEFINE EVENT NAMES FORMAT(SPECIAL TIME):
    //    - WARNING: "_EventOn..." AND "_..." IS RESERVED. MUST NOT USE THAT 
    //    - START EVENT: "_start_"
    //    - END EVENT: "_end_"
    //    - 1/4 EVENT: "_1/4_"
    //    - 1/2 EVENT: "_1/2_"
    //    - 3/4 EVENT: "_3/4_"
    // #5 DEFINE ANIMATIONS DATA FORMAT
    //    LOAD ANIMATION:
    //    - 1ST NAME IS ANIMATION NAME. THAT NAME IS USED FOR LOAD.
    //    REGISTER EVENT:
    //    - 2ND NAME, SO ON: NAMES ARE USED FOR REGISTER EVENT
    //    FORMAT: { { "ANIM_NAME", "EVENT_NAME", "EVENT_NAME", ... }, ... }

    // SIGNAL

    private const int SIGNAL_NORMAL = 1;
    private const int SIGNAL_RISE = 2;
    private const int SIGNAL_DIVE = 3;
    /// <summary>
    /// Movement signals.
    /// </summary>
    private const int SIGNAL_STOP = 1;
    private const int SIGNAL_FORWARD = 2;
    private const int SIGNAL_LEFT = 3;
    private const int SIGNAL_RIGHT = 4;
    private const int SIGNAL_BACK = 5;
    private const int SIGNAL_FORWARDLEFT = 6;
    private const int SIGNAL_FORWARDRIGHT = 7;
    private const int SIGNAL_BACKLEFT = 8;
    private const int SIGNAL_BACKRIGHT = 9;

    /// <summary>
    /// Current movement state, one of SIGNAL_STOP to SIGNAL_BACKRIGHT once a movement signal has
    /// run. It starts at 0, which matches no case, so the first OnSignalStop falls to its default
    /// and plays Still. The _EventOn callbacks read it when an event fires, so it decides which
    /// clip gets queued next.
    /// </summary>
    private int stMovement;
    /// <summary>
    /// Current height state: SIGNAL_NORMAL, SIGNAL_RISE or SIGNAL_DIVE. These share the values 1 to
    /// 3 with movement constants but are only compared against this field. While it is still 0,
    /// before the first height signal, each height switch takes its default branch, the same as
    /// normal height.
    /// </summary>
    private int stHeight;

    // ANIMATION NAME
    // STILL

    private static string[][] AnimationsStill = new string[][] {
        new string[] {"Still", "_EventOnStill2End", "_3/4_"}
    };

    /// <summary>
    /// Still and Still2 call each other's listener. At three quarters of Still, _EventOnStill2End
    /// fades to Still2, and at three quarters of Still2, _EventOnStillEnd fades back to Still, so
    /// the idle alternates while the movement state stays SIGNAL_STOP. Still2 has no clip of its
    /// own until Start cuts it out of the Still clip.
    /// </summary>
    private static string[][] AnimationsStill2 = new string[][] {
        new string[] {"Still2", "_EventOnStillEnd", "_3/4_"}
    };

    // FORWARD

    private static string[][] AnimationsForward = new string[][] {
        new string[] {"Float01", "_EventOnForwardEnd", "_3/4_"},
        new string[] {"Float02", "_EventOnForwardEnd", "_3/4_"},
        new string[] {"Float03", "_EventOnForwardEnd", "_3/4_"},
        new string[] {"Fly01", "_EventOnForwardEnd", "_3/4_"},
        new string[] {"Fly02", "_EventOnForwardEnd", "_3/4_"}
    };

    /// <summary>
    /// Used in place of a Forward row when the height state is rise. It shares _EventOnForwardEnd,
    /// so the loop goes on while movement stays forward.
    /// </summary>
    private static string[][] AnimationsForwardRise = new string[][] {
        new string[] {"FRise", "_EventOnForwardEnd", "_3/4_"}
    };

    private static string[][] AnimationsForwardDive = new string[][] {
        new string[] {"FDive", "_EventOnForwardEnd", "_3/4_"}
    };

    // LEFT

    private static string[][] AnimationsLeft = new string[][] {
        new string[] {"LNormal", "_EventOnLeftEnd", "_3/4_"}
    };

    // RIGHT

    private static string[][] AnimationsRight = new string[][] {
        new string[] {"RNormal", "_EventOnRightEnd", "_3/4_"}
    };

    // BACK

    private static string[][] AnimationsBack = new string[][] {
        new string[] {"BNormal", "_EventOnBackEnd", "_3/4_"}
    };

    // FORWARD LEFT

    private static string[][] AnimationsForwardLeft = new string[][] {
        new string[] {"LFNormal", "_EventOnForwardLeftEnd", "_3/4_"}
    };

    private static string[][] AnimationsForwardLeftRise = new string[][] {
        new string[] {"LF_Rise", "_EventOnForwardLeftEnd", "_3/4_"}
    };

    private static string[][] AnimationsForwardLeftDive = new string[][] {
        new string[] {"LFDive", "_EventOnForwardLeftEnd", "_3/4_"}
    };

    // FORWARD RIGHT

    private static string[][] AnimationsForwardRight = new string[][] {
        new string[] {"RFNormal", "_EventOnForwardRightEnd", "_3/4_"}
    };

    private static string[][] AnimationsForwardRightRise = new string[][] {
        new string[] {"RFRise", "_EventOnForwardRightEnd", "_3/4_"}
    };

    private static string[][] AnimationsForwardRightDive = new string[][] {
        new string[] {"RFDive", "_EventOnForwardRightEnd", "_3/4_"}
    };

    // BACK LEFT

    private static string[][] AnimationsBackLeft = new string[][] {
        new string[] {"LBNormal", "_EventOnBackLeftEnd", "_3/4_"}
    };

    // BACK RIGHT

    private static string[][] AnimationsBackRight = new string[][] {
        new string[] {"RBNormal", "_EventOnBackRightEnd", "_3/4_"}
    };

    // TO

    private static string[][] AnimationsBackToForward = new string[][] {
        new string[] {"TBNormalToFNormal", "_EventOnForwardEnd", "_3/4_"}
    };

    /// <summary>
    /// Transition rows are registered in Start with a two-frame trim. Each names the listener for
    /// the state it ends in, so when a transition reaches its event the loop of the new direction
    /// is queued behind it.
    /// </summary>
    private static string[][] AnimationsBackToStill = new string[][] {
        new string[] {"TBNormalToStill", "_EventOnStillEnd", "_3/4_"}
    };

    private static string[][] AnimationsForwardToBack = new string[][] {
        new string[] { "TFNormalToBNormal", "_EventOnBackEnd", "_3/4_" }
    };
    
    private static string[][] AnimationsForwardToDive = new string[][] {
        new string[] {"TFNormalToFDive", "_EventOnForwardEnd", "_3/4_"}
    };

    private static string[][] AnimationsForwardToLeft = new string[][] {
        new string[] {"TFNormalToLNormal", "_EventOnLeftEnd", "_3/4_"}
    };

    private static string[][] AnimationsForwardToRight = new string[][] {
        new string[] {"TFNormalToRNormal", "_EventOnRightEnd", "_3/4_"}
    };

    /// <summary>
    /// This row alone uses a numeric time: the default branch of _RegisterEvents parses "1.02" as
    /// seconds, so the event fires 1.02 s into the clip rather than at a fraction of its length.
    /// Its listener is _EventOnStill2End, so a stop from forward flight goes on to Still2. Start
    /// also reads this clip's length to choose where Still is split.
    /// </summary>
    private static string[][] AnimationsForwardToStill = new string[][] {
        new string[] {"TFNormalToStill", "_EventOnStill2End", "1.02"},
    };

    private static string[][] AnimationsBackLeftToLeft = new string[][] {
        new string[] {"TLBNormalLNormal", "_EventOnLeftEnd", "_3/4_"}
    };
    
    private static string[][] AnimationsLeftToForward = new string[][] {
        new string[] {"TLNormalToFNormal", "_EventOnForwardEnd", "_3/4_"}
    };

    private static string[][] AnimationsLeftToBackLeft = new string[][] {
        new string[] {"TLNormalToLBNormal", "_EventOnBackLeftEnd", "_3/4_"}
    };

    private static string[][] AnimationsLeftToRight = new string[][] {
        new string[] {"TLNormalToRNormal", "_EventOnRightEnd", "_3/4_"}
    };

    private static string[][] AnimationsLeftToStill = new string[][] {
        new string[] {"TLNormalToStill", "_EventOnStillEnd", "_3/4_"}
    };

    /// <summary>
    /// Its _EventOnRightEnd listener queues whichever right-side loop the movement state calls for:
    /// right, forward-right or back-right.
    /// </summary>
    private static string[][] AnimationsLeftToStillToRight = new string[][] {
        new string[] {"TLNormalToStillToRNor", "_EventOnRightEnd", "_3/4_"}
    };

    private static string[][] AnimationsBackRightToRight = new string[][] {
        new string[] {"TRBNormalRNormal", "_EventOnRightEnd", "_3/4_"}
    };

    private static string[][] AnimationsRightToForward = new string[][] {
        new string[] {"TRNormalToFNormal", "_EventOnForwardEnd", "_3/4_"}
    };

    private static string[][] AnimationsRightToLeft = new string[][] {
        new string[] {"TRNormalToLNormal", "_EventOnLeftEnd", "_3/4_"}
    };

    private static string[][] AnimationsRightToBackRight = new string[][] {
        new string[] {"TRNormalToRBNormal", "_EventOnBackRightEnd", "_3/4_"}
    };

    private static string[][] AnimationsRightToStill = new string[][] {
        new string[] {"TRNormalToStill", "_EventOnStillEnd", "_3/4_"}
    };

    /// <summary>
    /// Mirror of AnimationsLeftToStillToRight. Its _EventOnLeftEnd listener then queues the left,
    /// forward-left or back-left loop.
    /// </summary>
    private static string[][] AnimationsRightToStillToLeft = new string[][] {
        new string[] {"TRNormalToStillToLNor", "_EventOnLeftEnd", "_3/4_"}
    };

    private static string[][] AnimationsStillToBack = new string[][] {
        new string[] {"TStillToBNormal", "_EventOnBackEnd", "_3/4_"}
    };

    private static string[][] AnimationsStillToDive = new string[][] {
        new string[] {"TStillToFDive", "_EventOnForwardEnd", "_3/4_"}
    };

    private static string[][] AnimationsStillToForward = new string[][] {
        new string[] {"TStillToFNormal", "_EventOnForwardEnd", "_3/4_"}
    };

    private static string[][] AnimationsStillToLeft = new string[][] {
        new string[] {"TStillToLNormal", "_EventOnLeftEnd", "_3/4_"}
    };

    private static string[][] AnimationsStillToRight = new string[][] {
        new string[] {"TStillToRNormal", "_EventOnRightEnd", "_3/4_"}
    };

    // CORE

    protected virtual void Start()
    {
        // Still is split before any event is registered, because _RegisterEvents re-reads each
        // clip by name and attaches events to the clip the state holds at that moment. The split
        // point is the frame count of TFNormalToStill minus one. For example, if that clip lasts 2
        // s at 30 fps it spans 60 frames, so startframeStill2 is 59; if Still lasts 4 s at 30 fps,
        // endframeStill2 is 119.
        AnimationClip clipStill = animation[AnimationsStill[0][0]].clip;
        AnimationClip clipForwardToStill = animation[AnimationsForwardToStill[0][0]].clip;
        var startframeStill2 = (int)(clipForwardToStill.length * clipForwardToStill.frameRate) - 1;
        var endframeStill2 = (int)(clipStill.length * clipStill.frameRate) - 1;

        // Still2 is cut from frames startframeStill2 to endframeStill2, then the name Still is
        // re-added with frames 0 to startframeStill2. With the numbers above, Still2 covers 59 to
        // 119 and Still 0 to 59. Both cuts are taken from the clip object captured in clipStill.
        animation.AddClip(clipStill, AnimationsStill2[0][0], startframeStill2, endframeStill2);
        animation.AddClip(clipStill, AnimationsStill[0][0], 0, startframeStill2);

        // Looping and idle clips keep their full frame range. The transition tables below pass 2,
        // which trims two frames from the end of each when it is re-added.
        _RegisterEvents(AnimationsStill);
        _RegisterEvents(AnimationsStill2);
        _RegisterEvents(AnimationsForward);
        _RegisterEvents(AnimationsForwardRise);
        _RegisterEvents(AnimationsForwardDive);
        _RegisterEvents(AnimationsLeft);
        _RegisterEvents(AnimationsRight);
        _RegisterEvents(AnimationsBack);
        _RegisterEvents(AnimationsForwardLeft);
        _RegisterEvents(AnimationsForwardLeftRise);
        _RegisterEvents(AnimationsForwardLeftDive);
        _RegisterEvents(AnimationsForwardRight);
        _RegisterEvents(AnimationsForwardRightRise);
        _RegisterEvents(AnimationsForwardRightDive);
        _RegisterEvents(AnimationsBackLeft);
        _RegisterEvents(AnimationsBackRight);
        _RegisterEvents(AnimationsBackToForward, 2);
        _RegisterEvents(AnimationsBackToStill, 2);
        _RegisterEvents(AnimationsForwardToBack, 2);
        _RegisterEvents(AnimationsForwardToDive, 2);
        _RegisterEvents(AnimationsForwardToLeft, 2);
        _RegisterEvents(AnimationsForwardToRight, 2);
        _RegisterEvents(AnimationsForwardToStill, 2);
        _RegisterEvents(AnimationsBackLeftToLeft, 2);
        _RegisterEvents(AnimationsLeftToForward, 2);
        _RegisterEvents(AnimationsLeftToBackLeft, 2);
        _RegisterEvents(AnimationsLeftToRight, 2);
        _RegisterEvents(AnimationsLeftToStill, 2);
        _RegisterEvents(AnimationsLeftToStillToRight, 2);
        _RegisterEvents(AnimationsBackRightToRight, 2);
        _RegisterEvents(AnimationsRightToForward, 2);
        _RegisterEvents(AnimationsRightToLeft, 2);
        _RegisterEvents(AnimationsRightToBackRight, 2);
        _RegisterEvents(AnimationsRightToStill, 2);
        _RegisterEvents(AnimationsRightToStillToLeft, 2);
        _RegisterEvents(AnimationsStillToBack, 2);
        _RegisterEvents(AnimationsStillToDive, 2);
        _RegisterEvents(AnimationsStillToForward, 2);
        _RegisterEvents(AnimationsStillToLeft, 2);
        _RegisterEvents(AnimationsStillToRight, 2);
    }

    /// <summary>
    /// For each row, re-adds the named clip under its own name with frames 0 to its frame count
    /// minus applyFix, then attaches one AnimationEvent per name/time pair after the clip name.
    /// Unity calls the method named by functionName on this GameObject's scripts when playback
    /// passes evt.time, which is how the _EventOn listeners are reached. A row must hold a clip
    /// name followed by complete pairs, since item[i + 1] is read for each name.
    /// </summary>
    private void _RegisterEvents(string[][] AnimationsData, int applyFix = 0)
    {
        foreach (string[] item in AnimationsData)
        {
            // A row with only a clip name has no event to register, so its clip is not re-added
            // either.
            if (item.Length <= 1)
            {
                continue;
            }

            var clip = animation[item[0]].clip;
            // Example: a transition of 1 s at 30 fps has 30 frames, so with applyFix 2 it is
            // re-added as frames 0 to 28; with applyFix 0 the range ends at 30.
            animation.AddClip(clip, item[0], 0, (int)(clip.length * clip.frameRate) - applyFix);

            // i steps by 2 over name/time pairs. Each row in this class holds one pair, so only i
            // = 1 runs.
            for (int i = 1; i < item.Length; i += 2)
            {
                AnimationEvent evt = new AnimationEvent();
                evt.functionName = item[i];

                // The clip is fetched again after AddClip above, so the event lands on the clip
                // the state now plays.
                clip = animation[item[0]].clip;

                // Named tokens scale the clip's length in seconds: for a 2 s clip, _1/4_ gives
                // 0.5, _1/2_ 1.0, _3/4_ 1.5 and _end_ 2.0. Any other text is read as seconds.
                // InvariantCulture makes "." the decimal separator whatever the system locale, and
                // text that is not a number makes float.Parse throw, which stops the rest of
                // Start.
                switch (item[i + 1])
                {
                    case TIME_START:
                        evt.time = 0.0f;
                        break;
                    case TIME_1_DIV_4:
                        evt.time = clip.length / 4;
                        break;
                    case TIME_1_DIV_2:
                        evt.time = clip.length / 2;
                        break;
                    case TIME_3_DIV_4:
                        evt.time = clip.length * 3 / 4;
                        break;
                    case TIME_END:
                        evt.time = clip.length;
                        break;
                    default:
                        evt.time = float.Parse(item[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                }

                clip.AddEvent(evt);
            }
        }
    }

    // RANDOM GET ANIMATION NAME

    private const string TIME_START = "_start_";
    /// <summary>
    /// Time tokens matched by _RegisterEvents; declaring them below their use is allowed for class
    /// members in C#.
    /// </summary>
    private const string TIME_1_DIV_4 = "_1/4_";
    private const string TIME_1_DIV_2 = "_1/2_";
    private const string TIME_3_DIV_4 = "_3/4_";
    private const string TIME_END = "_end_";

    /// <summary>
    /// Each _get method returns only a clip name from column 0 of a table and plays nothing, so the
    /// caller decides how the clip starts.
    /// </summary>
    private string _getStillAnimation()
    {
        return AnimationsStill[0][0];
    }

    private string _getStill2Animation()
    {
        return AnimationsStill2[0][0];
    }

    /// <summary>
    /// The height state overrides the random choice: rise and dive each have a single clip, and
    /// normal height picks one of the five Forward rows.
    /// </summary>
    private string _getForwardAnimation()
    {
        switch (stHeight)
        {
            case SIGNAL_RISE:
                return AnimationsForwardRise[0][0];
            case SIGNAL_DIVE:
                return AnimationsForwardDive[0][0];
            default:
                // The upper bound of Random.Range(int, int) is exclusive, so this returns any
                // entry of AnimationsForward.
                return AnimationsForward[UnityEngine.Random.Range(0, AnimationsForward.Length)][0];
        }
    }

    private string _getLeftAnimation()
    {
        return AnimationsLeft[0][0];
    }

    private string _getRightAnimation()
    {
        return AnimationsRight[0][0];
    }

    private string _getBackAnimation()
    {
        return AnimationsBack[0][0];
    }

    /// <summary>
    /// Diagonal forward loops switch to their rise or dive row by height; left, right, back and the
    /// back diagonals have no height variants.
    /// </summary>
    private string _getForwardLeftAnimation()
    {
        switch (stHeight)
        {
            case SIGNAL_RISE:
                return AnimationsForwardLeftRise[0][0];
            case SIGNAL_DIVE:
                return AnimationsForwardLeftDive[0][0];
            default:
                return AnimationsForwardLeft[0][0];
        }
    }

    private string _getForwardRightAnimation()
    {
        switch (stHeight)
        {
            case SIGNAL_RISE:
                return AnimationsForwardRightRise[0][0];
            case SIGNAL_DIVE:
                return AnimationsForwardRightDive[0][0];
            default:
                return AnimationsForwardRight[0][0];
        }
    }

    private string _getBackLeftAnimation()
    {
        return AnimationsBackLeft[0][0];
    }

    private string _getBackRightAnimation()
    {
        return AnimationsBackRight[0][0];
    }

    /// <summary>
    /// At rise or dive the back-to-forward transition is skipped and the forward rise or dive loop
    /// plays directly; only normal height uses TBNormalToFNormal. The left-to-forward,
    /// right-to-forward and still-to-forward getters follow the same pattern, except that
    /// still-to-forward has its own dive transition.
    /// </summary>
    private string _getBackToForwardAnimation()
    {
        switch (stHeight)
        {
            case SIGNAL_RISE:
                return AnimationsForwardRise[0][0];
            case SIGNAL_DIVE:
                return AnimationsForwardDive[0][0];
            default:
                return AnimationsBackToForward[0][0];
        }
    }

    private string _getBackToStillAnimation()
    {
        return AnimationsBackToStill[0][0];
    }

    /// <summary>
    /// Leaving forward flight while rising or diving goes straight into the back loop instead of
    /// TFNormalToBNormal. The to-left, to-right and to-still getters below do the same with their
    /// own loops.
    /// </summary>
    private string _getForwardToBackAnimation()
    {
        switch (stHeight)
        {
            case SIGNAL_RISE:
                return AnimationsBack[0][0];
            case SIGNAL_DIVE:
                return AnimationsBack[0][0];
            default:
                return AnimationsForwardToBack[0][0];
        }
    }

    /// <summary>
    /// Nothing calls this.
    /// </summary>
    private string _getForwardToDiveAnimation()
    {
        return AnimationsForwardToDive[0][0];
    }

    private string _getForwardToLeftAnimation()
    {
        switch (stHeight)
        {
            case SIGNAL_RISE:
                return AnimationsLeft[0][0];
            case SIGNAL_DIVE:
                return AnimationsLeft[0][0];
            default:
                return AnimationsForwardToLeft[0][0];
        }
    }

    private string _getForwardToRightAnimation()
    {
        switch (stHeight)
        {
            case SIGNAL_RISE:
                return AnimationsRight[0][0];
            case SIGNAL_DIVE:
                return AnimationsRight[0][0];
            default:
                return AnimationsForwardToRight[0][0];
        }
    }

    private string _getForwardToStillAnimation()
    {
        switch (stHeight)
        {
            case SIGNAL_RISE:
                return AnimationsStill[0][0];
            case SIGNAL_DIVE:
                return AnimationsStill[0][0];
            default:
                return AnimationsForwardToStill[0][0];
        }
    }

    private string _getBackLeftToLeftAnimation()
    {
        return AnimationsBackLeftToLeft[0][0];
    }

    private string _getLeftToForwardAnimation()
    {
        switch (stHeight)
        {
            case SIGNAL_RISE:
                return AnimationsForwardRise[0][0];
            case SIGNAL_DIVE:
                return AnimationsForwardDive[0][0];
            default:
                return AnimationsLeftToForward[0][0];
        }
    }

    private string _getLeftToBackLeftAnimation()
    {
        return AnimationsLeftToBackLeft[0][0];
    }

    /// <summary>
    /// Left to right goes through AnimationsLeftToStillToRight, not the AnimationsLeftToRight
    /// table.
    /// </summary>
    private string _getLeftToRightAnimation()
    {
        return AnimationsLeftToStillToRight[0][0];
    }

    private string _getLeftToStillAnimation()
    {
        return AnimationsLeftToStill[0][0];
    }

    private string _getBackRightToRightAnimation()
    {
        return AnimationsBackRightToRight[0][0];
    }

    private string _getRightToForwardAnimation()
    {
        switch (stHeight)
        {
            case SIGNAL_RISE:
                return AnimationsForwardRise[0][0];
            case SIGNAL_DIVE:
                return AnimationsForwardDive[0][0];
            default:
                return AnimationsRightToForward[0][0];
        }
    }

    private string _getRightToLeftAnimation()
    {
        return AnimationsRightToStillToLeft[0][0];
    }

    private string _getRightToBackRightAnimation()
    {
        return AnimationsRightToBackRight[0][0];
    }

    private string _getRightToStillAnimation()
    {
        return AnimationsRightToStill[0][0];
    }

    private string _getStillToBackAnimation()
    {
        return AnimationsStillToBack[0][0];
    }

    private string _getStillToForwardAnimation()
    {
        switch (stHeight)
        {
            case SIGNAL_RISE:
                return AnimationsForwardRise[0][0];
            case SIGNAL_DIVE:
                return AnimationsStillToDive[0][0];
            default:
                return AnimationsStillToForward[0][0];
        }
    }

    private string _getStillToLeftAnimation()
    {
        return AnimationsStillToLeft[0][0];
    }

    private string _getStillToRightAnimation()
    {
        return AnimationsStillToRight[0][0];
    }

    // EVENT LISTENERS

    // STILL

    private void _EventOnStillEnd()
    {
        // The 0.3 s cross-fade back to Still happens only while stopped; once a movement signal
        // has changed the state, this event does nothing.
        if (stMovement == SIGNAL_STOP)
        {
            animation.CrossFade(_getStillAnimation(), 0.3f);
        }
    }

    private void _EventOnStill2End()
    {
        // Fires from Still's event and from the TFNormalToStill event, so both the idle loop and a
        // stop from forward flight lead to Still2, faded in over 1 s.
        if (stMovement == SIGNAL_STOP)
        {
            animation.CrossFade(_getStill2Animation(), 1.0f);
        }
    }

    // FORWARD

    private void _EventOnForwardEnd()
    {
        // The local is named animation and hides the inherited animation member, so the component
        // is reached through this.animation below.
        string animation = string.Empty;
        // Registered on each forward loop and on transitions that end facing forward. Forward,
        // forward-left and forward-right each queue their own loop. Any other state leaves the
        // name empty and queues nothing, since the signal that changed the state has already
        // cross-faded its own clip.
        switch (stMovement)
        {
            case SIGNAL_FORWARD:
                animation = _getForwardAnimation();
                break;
            case SIGNAL_FORWARDLEFT:
                animation = _getForwardLeftAnimation();
                break;
            case SIGNAL_FORWARDRIGHT:
                animation = _getForwardRightAnimation();
                break;
        }
        // string.Empty marks that no case matched; clip names in the tables are not empty, so a
        // non-empty value means a getter ran.
        if (animation != string.Empty)
        {
            // CompleteOthers starts the queued clip only once the clips already playing finish, so
            // the loop follows the current clip instead of cutting it off. Example: at normal
            // height Float02 reaches three quarters, the state is still forward, and a random
            // Forward row is queued behind it.
            this.animation.PlayQueued(animation, QueueMode.CompleteOthers);
        }
    }

    private void _EventOnLeftEnd()
    {
        string animation = string.Empty;
        // Reached from the left loop and from transitions that end facing left. Forward-left and
        // back-left are handled so a left-side clip played for a diagonal signal hands over to
        // that diagonal's loop. For example, OnSignalForwardLeft from stopped plays
        // TStillToLNormal, whose event lands here and queues LFNormal.
        switch (stMovement)
        {
            case SIGNAL_LEFT:
                animation = _getLeftAnimation();
                break;
            case SIGNAL_FORWARDLEFT:
                animation = _getForwardLeftAnimation();
                break;
            case SIGNAL_BACKLEFT:
                animation = _getBackLeftAnimation();
                break;
        }
        if (animation != string.Empty)
        {
            this.animation.PlayQueued(animation, QueueMode.CompleteOthers);
        }
    }

    private void _EventOnRightEnd()
    {
        string animation = string.Empty;
        // Mirror of _EventOnLeftEnd for the right side. For instance, OnSignalBackRight from left
        // plays TLNormalToStillToRNor, and its event here queues RBNormal.
        switch (stMovement)
        {
            case SIGNAL_RIGHT:
                animation = _getRightAnimation();
                break;
            case SIGNAL_FORWARDRIGHT:
                animation = _getForwardRightAnimation();
                break;
            case SIGNAL_BACKRIGHT:
                animation = _getBackRightAnimation();
                break;
        }
        if (animation != string.Empty)
        {
            this.animation.PlayQueued(animation, QueueMode.CompleteOthers);
        }
    }

    private void _EventOnBackEnd()
    {
        string animation = string.Empty;
        // Catches back transitions too: OnSignalBackLeft from stopped plays TStillToBNormal, whose
        // event queues LBNormal here.
        switch (stMovement)
        {
            case SIGNAL_BACK:
                animation = _getBackAnimation();
                break;
            case SIGNAL_BACKLEFT:
                animation = _getBackLeftAnimation();
                break;
            case SIGNAL_BACKRIGHT:
                animation = _getBackRightAnimation();
                break;
        }
        if (animation != string.Empty)
        {
            this.animation.PlayQueued(animation, QueueMode.CompleteOthers);
        }
    }

    private void _EventOnForwardLeftEnd()
    {
        string animation = string.Empty;
        // Besides its own loop, forward is handled here, so a forward-left clip whose event fires
        // after the state has become forward queues a forward loop.
        switch (stMovement)
        {
            case SIGNAL_FORWARDLEFT:
                animation = _getForwardLeftAnimation();
                break;
            case SIGNAL_FORWARD:
                animation = _getForwardAnimation();
                break;
        }
        if (animation != string.Empty)
        {
            this.animation.PlayQueued(animation, QueueMode.CompleteOthers);
        }
    }

    private void _EventOnForwardRightEnd()
    {
        string animation = string.Empty;
        switch (stMovement)
        {
            case SIGNAL_FORWARDRIGHT:
                animation = _getForwardRightAnimation();
                break;
            case SIGNAL_FORWARD:
                animation = _getForwardAnimation();
                break;
        }
        if (animation != string.Empty)
        {
            this.animation.PlayQueued(animation, QueueMode.CompleteOthers);
        }
    }

    private void _EventOnBackLeftEnd()
    {
        string animation = string.Empty;
        // Also handles back, so the TLNormalToLBNormal transition used by OnSignalBack from left
        // ends in the plain back loop.
        switch (stMovement)
        {
            case SIGNAL_BACKLEFT:
                animation = _getBackLeftAnimation();
                break;
            case SIGNAL_BACK:
                animation = _getBackAnimation();
                break;
        }
        if (animation != string.Empty)
        {
            this.animation.PlayQueued(animation, QueueMode.CompleteOthers);
        }
    }

    private void _EventOnBackRightEnd()
    {
        string animation = string.Empty;
        // Same for the right side: OnSignalBack from right plays TRNormalToRBNormal, and its event
        // here queues BNormal.
        switch (stMovement)
        {
            case SIGNAL_BACKRIGHT:
                animation = _getBackRightAnimation();
                break;
            case SIGNAL_BACK:
                animation = _getBackAnimation();
                break;
        }
        if (animation != string.Empty)
        {
            this.animation.PlayQueued(animation, QueueMode.CompleteOthers);
        }
    }

    // SIGNAL EVENT

    public void OnSignalStop()
    {
        // A repeated stop signal returns here, so the idle clip is not restarted.
        if (stMovement == SIGNAL_STOP)
        {
            return;
        }

        string stillAnimation;

        // Diagonals reuse the left or right to-still transition. Back, back-left and back-right
        // differ: back plays TBNormalToStill, while the back diagonals and the initial state 0
        // fall to the default and cut straight to Still. Example: from forward at normal height
        // this picks TFNormalToStill, whose event at 1.02 s then fades to Still2.
        switch (this.stMovement)
        {
            case SIGNAL_FORWARD:
                stillAnimation = _getForwardToStillAnimation();
                break;
            case SIGNAL_LEFT:
                stillAnimation = _getLeftToStillAnimation();
                break;
            case SIGNAL_RIGHT:
                stillAnimation = _getRightToStillAnimation();
                break;
            case SIGNAL_BACK:
                stillAnimation = _getBackToStillAnimation();
                break;
            case SIGNAL_FORWARDLEFT:
                stillAnimation = _getLeftToStillAnimation();
                break;
            case SIGNAL_FORWARDRIGHT:
                stillAnimation = _getRightToStillAnimation();
                break;
            default:
                stillAnimation = _getStillAnimation();
                break;
        }
        // The state is set before the clip starts so any event the new clip fires sees
        // SIGNAL_STOP. Rewind puts the clip back at time zero so a part-played clip restarts, and
        // CrossFade uses its default fade length. The movement signals below follow the same three
        // steps.
        stMovement = SIGNAL_STOP;
        animation.Rewind(stillAnimation);
        animation.CrossFade(stillAnimation);
    }

    /// <summary>
    /// Height signals only store the new state and play nothing. The change shows up the next time
    /// a _get method runs, either when a listener queues a loop or in the next movement signal.
    /// </summary>
    public void OnSignalNormal()
    {
        if (stHeight == SIGNAL_NORMAL)
        {
            return;
        }
        stHeight = SIGNAL_NORMAL;
    }

    public void OnSignalRise()
    {
        if (stHeight == SIGNAL_RISE)
        {
            return;
        }
        stHeight = SIGNAL_RISE;
    }

    public void OnSignalDive()
    {
        if (stHeight == SIGNAL_DIVE)
        {
            return;
        }
        stHeight = SIGNAL_DIVE;
    }

    public void OnSignalForward()
    {
        // An unchanged direction returns early, so the current loop is not rewound.
        if (stMovement == SIGNAL_FORWARD)
        {
            return;
        }

        string animation;

        // From left, right and the forward diagonals the forward loop is cross-faded in directly
        // with no transition. Each back state uses the back-to-forward getter, which itself
        // depends on height.
        switch (stMovement)
        {
            case SIGNAL_STOP:
                animation = _getStillToForwardAnimation();
                break;
            case SIGNAL_LEFT:
                animation = _getForwardAnimation();
                break;
            case SIGNAL_RIGHT:
                animation = _getForwardAnimation();
                break;
            case SIGNAL_BACK:
                animation = _getBackToForwardAnimation();
                break;
            case SIGNAL_FORWARDLEFT:
                animation = _getForwardAnimation();
                break;
            case SIGNAL_FORWARDRIGHT:
                animation = _getForwardAnimation();
                break;
            case SIGNAL_BACKLEFT:
                animation = _getBackToForwardAnimation();
                break;
            case SIGNAL_BACKRIGHT:
                animation = _getBackToForwardAnimation();
                break;
            default:
                animation = _getForwardAnimation();
                break;
        }

        stMovement = SIGNAL_FORWARD;
        this.animation.Rewind(animation);
        this.animation.CrossFade(animation);
    }

    public void OnSignalLeft()
    {
        if (stMovement == SIGNAL_LEFT)
        {
            return;
        }

        string animation;

        // From right and forward-right the clip is TRNormalToStillToLNor; from back and back-left
        // it is TLBNormalLNormal; from forward-left and back-right LNormal is cross-faded in
        // directly. These transitions end in _EventOnLeftEnd, which then queues LNormal.
        switch (stMovement)
        {
            case SIGNAL_STOP:
                animation = _getStillToLeftAnimation();
                break;
            case SIGNAL_FORWARD:
                animation = _getForwardToLeftAnimation();
                break;
            case SIGNAL_RIGHT:
                animation = _getRightToLeftAnimation();
                break;
            case SIGNAL_BACK:
                animation = _getBackLeftToLeftAnimation();
                break;
            case SIGNAL_FORWARDLEFT:
                animation = _getLeftAnimation();
                break;
            case SIGNAL_FORWARDRIGHT:
                animation = _getRightToLeftAnimation();
                break;
            case SIGNAL_BACKLEFT:
                animation = _getBackLeftToLeftAnimation();
                break;
            case SIGNAL_BACKRIGHT:
                animation = _getLeftAnimation();
                break;
            default:
                animation = _getLeftAnimation();
                break;
        }

        stMovement = SIGNAL_LEFT;
        this.animation.Rewind(animation);
        this.animation.CrossFade(animation);
    }

    public void OnSignalRight()
    {
        if (stMovement == SIGNAL_RIGHT)
        {
            return;
        }

        string animation;

        // Mirrors OnSignalLeft: left and forward-left go through TLNormalToStillToRNor, back and
        // back-right through TRBNormalRNormal, and forward-right and back-left straight to
        // RNormal.
        switch (stMovement)
        {
            case SIGNAL_STOP:
                animation = _getStillToRightAnimation();
                break;
            case SIGNAL_FORWARD:
                animation = _getForwardToRightAnimation();
                break;
            case SIGNAL_LEFT:
                animation = _getLeftToRightAnimation();
                break;
            case SIGNAL_BACK:
                animation = _getBackRightToRightAnimation();
                break;
            case SIGNAL_FORWARDLEFT:
                animation = _getLeftToRightAnimation();
                break;
            case SIGNAL_FORWARDRIGHT:
                animation = _getRightAnimation();
                break;
            case SIGNAL_BACKLEFT:
                animation = _getRightAnimation();
                break;
            case SIGNAL_BACKRIGHT:
                animation = _getBackRightToRightAnimation();
                break;
            default:
                animation = _getRightAnimation();
                break;
        }

        stMovement = SIGNAL_RIGHT;
        this.animation.Rewind(animation);
        this.animation.CrossFade(animation);
    }

    public void OnSignalBack()
    {
        if (stMovement == SIGNAL_BACK)
        {
            return;
        }

        string animation;

        // Left and right use their transition into the matching back diagonal, whose listener then
        // queues BNormal. The forward states use the forward-to-back getter, and the back
        // diagonals cut straight to BNormal.
        switch (stMovement)
        {
            case SIGNAL_STOP:
                animation = _getStillToBackAnimation();
                break;
            case SIGNAL_FORWARD:
                animation = _getForwardToBackAnimation();
                break;
            case SIGNAL_LEFT:
                animation = _getLeftToBackLeftAnimation();
                break;
            case SIGNAL_RIGHT:
                animation = _getRightToBackRightAnimation();
                break;
            case SIGNAL_FORWARDLEFT:
                animation = _getForwardToBackAnimation();
                break;
            case SIGNAL_FORWARDRIGHT:
                animation = _getForwardToBackAnimation();
                break;
            case SIGNAL_BACKLEFT:
                animation = _getBackAnimation();
                break;
            case SIGNAL_BACKRIGHT:
                animation = _getBackAnimation();
                break;
            default:
                animation = _getBackAnimation();
                break;
        }
        stMovement = SIGNAL_BACK;
        this.animation.Rewind(animation);
        this.animation.CrossFade(animation);
    }

    public void OnSignalForwardLeft()
    {
        if (stMovement == SIGNAL_FORWARDLEFT)
        {
            return;
        }

        string animation;

        // Apart from left, which cuts straight to the diagonal loop, each case plays a left,
        // right-to-left or back-to-forward clip. Its listener, _EventOnLeftEnd or
        // _EventOnForwardEnd, handles SIGNAL_FORWARDLEFT and queues the forward-left loop once the
        // clip reaches its event.
        switch (stMovement)
        {
            case SIGNAL_STOP:
                animation = _getStillToLeftAnimation();
                break;
            case SIGNAL_FORWARD:
                animation = _getForwardToLeftAnimation();
                break;
            case SIGNAL_LEFT:
                animation = _getForwardLeftAnimation();
                break;
            case SIGNAL_RIGHT:
                animation = _getRightToLeftAnimation();
                break;
            case SIGNAL_BACK:
                animation = _getBackToForwardAnimation();
                break;
            case SIGNAL_FORWARDRIGHT:
                animation = _getRightToLeftAnimation();
                break;
            case SIGNAL_BACKLEFT:
                animation = _getBackToForwardAnimation();
                break;
            case SIGNAL_BACKRIGHT:
                animation = _getBackToForwardAnimation();
                break;
            default:
                animation = _getForwardLeftAnimation();
                break;
        }

        stMovement = SIGNAL_FORWARDLEFT;
        this.animation.Rewind(animation);
        this.animation.CrossFade(animation);
    }

    public void OnSignalForwardRight()
    {
        if (stMovement == SIGNAL_FORWARDRIGHT)
        {
            return;
        }

        string animation;

        // Mirrors OnSignalForwardLeft with right-side clips. From left and forward-left the clip
        // is TLNormalToStillToRNor, and _EventOnRightEnd later queues the forward-right loop.
        switch (stMovement)
        {
            case SIGNAL_STOP:
                animation = _getStillToRightAnimation();
                break;
            case SIGNAL_FORWARD:
                animation = _getForwardToRightAnimation();
                break;
            case SIGNAL_LEFT:
                animation = _getLeftToRightAnimation();
                break;
            case SIGNAL_RIGHT:
                animation = _getForwardRightAnimation();
                break;
            case SIGNAL_BACK:
                animation = _getBackToForwardAnimation();
                break;
            case SIGNAL_FORWARDLEFT:
                animation = _getLeftToRightAnimation();
                break;
            case SIGNAL_BACKLEFT:
                animation = _getBackToForwardAnimation();
                break;
            case SIGNAL_BACKRIGHT:
                animation = _getBackToForwardAnimation();
                break;
            default:
                animation = _getForwardRightAnimation();
                break;
        }
        stMovement = SIGNAL_FORWARDRIGHT;
        this.animation.Rewind(animation);
        this.animation.CrossFade(animation);
    }

    public void OnSignalBackLeft()
    {
        if (stMovement == SIGNAL_BACKLEFT)
        {
            return;
        }

        string animation;

        // Forward states go through the forward-to-back getter, and right goes through
        // TRNormalToStillToLNor. Both clips' listeners handle SIGNAL_BACKLEFT, so LBNormal is
        // queued after them. From back or back-right, LBNormal plays directly.
        switch (stMovement)
        {
            case SIGNAL_STOP:
                animation = _getStillToBackAnimation();
                break;
            case SIGNAL_FORWARD:
                animation = _getForwardToBackAnimation();
                break;
            case SIGNAL_LEFT:
                animation = _getLeftToBackLeftAnimation();
                break;
            case SIGNAL_RIGHT:
                animation = _getRightToLeftAnimation();
                break;
            case SIGNAL_BACK:
                animation = _getBackLeftAnimation();
                break;
            case SIGNAL_FORWARDLEFT:
                animation = _getForwardToBackAnimation();
                break;
            case SIGNAL_FORWARDRIGHT:
                animation = _getForwardToBackAnimation();
                break;
            case SIGNAL_BACKRIGHT:
                animation = _getBackLeftAnimation();
                break;
            default:
                animation = _getBackLeftAnimation();
                break;
        }
        stMovement = SIGNAL_BACKLEFT;
        this.animation.Rewind(animation);
        this.animation.CrossFade(animation);
    }

    public void OnSignalBackRight()
    {
        if (stMovement == SIGNAL_BACKRIGHT)
        {
            return;
        }

        string animation;

        // Mirrors OnSignalBackLeft. From left it plays TLNormalToStillToRNor, and from right
        // TRNormalToRBNormal, whose _EventOnBackRightEnd listener queues RBNormal.
        switch (stMovement)
        {
            case SIGNAL_STOP:
                animation = _getStillToBackAnimation();
                break;
            case SIGNAL_FORWARD:
                animation = _getForwardToBackAnimation();
                break;
            case SIGNAL_LEFT:
                animation = _getLeftToRightAnimation();
                break;
            case SIGNAL_RIGHT:
                animation = _getRightToBackRightAnimation();
                break;
            case SIGNAL_BACK:
                animation = _getBackRightAnimation();
                break;
            case SIGNAL_FORWARDLEFT:
                animation = _getForwardToBackAnimation();
                break;
            case SIGNAL_FORWARDRIGHT:
                animation = _getForwardToBackAnimation();
                break;
            case SIGNAL_BACKLEFT:
                animation = _getBackRightAnimation();
                break;
            default:
                animation = _getBackRightAnimation();
                break;
        }
        stMovement = SIGNAL_BACKRIGHT;
        this.animation.Rewind(animation);
        this.animation.CrossFade(animation);
    }
}
