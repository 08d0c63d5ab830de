/*
 * Turns a detected user state into responses for cognitive load ("CL") and arousal ("AR"). Each
 * state is compared with USER_STATE.OPTIMAL_LEVEL and sent to an increase or decrease method.
 * There are two sets of these methods. One is keyed by the USER_STATE value itself and only logs
 * and optionally speaks. The other is keyed by EFFECTOR_STRENGTH and also reports each action
 * through SA.AgentSender.SendMsg. Scene changes go through CE calls such as OccludeInformation,
 * displayEdges, hideEdges and ResetSalientArea, and text is spoken only while SA.speechOn is true.
 * Start must have run before any of these methods are called, because CE and SA are resolved
 * there.
 */
using UnityEngine;

class AffectUser : MonoBehaviour
{
    UnityToSSI ssi;

    float xIncrement = 2.5f;
    float cogNeutralTreshold = .1f;
    float arousalNeutralTreshold = 10;

    /// <summary>
    /// Public, but Start overwrites it with the component found on the GameObject named "CE", so a
    /// value assigned in the Inspector does not survive.
    /// </summary>
    public CompositionEngine CE;
    DetectStates UserState;
    SentientAgent SA;
    int waitCycles = 1;
    float peakTreshold;

    public int SSIcallsCounter;
    float signalAmplification = 5.0f;

    void Start()
    {
        // GameObject.Find returns null when no active object has the name, so a missing "CE" or
        // "SentientAgent" object throws here. An object that lacks the named component leaves the
        // field null, and the failure appears later at the first CE or SA call.
        CE = GameObject.Find("CE").GetComponent("CompositionEngine") as CompositionEngine;
        UserState = GameObject.Find("SentientAgent").GetComponent("DetectStates") as DetectStates;
        SA = GameObject.Find("SentientAgent").GetComponent("SentientAgent") as SentientAgent;

    }

    public void AffectCognitiveLoad(USER_STATE _STATE)
    {
        // Enum comparison uses the underlying values, so any state declared with a larger value
        // than OPTIMAL_LEVEL goes to the decrease path. A state equal to OPTIMAL_LEVEL matches
        // neither branch, and nothing happens.
        if (_STATE > USER_STATE.OPTIMAL_LEVEL) { DecreaseCognitiveLoad(_STATE); }

        if (_STATE < USER_STATE.OPTIMAL_LEVEL) { IncreaseCognitiveLoad(_STATE); }
    }


    public void AffectArousal(USER_STATE _STATE)
    {
        // Same routing as for cognitive load; here too the optimal state produces no output,
        // unlike in the two-argument overload.
        if (_STATE > USER_STATE.OPTIMAL_LEVEL) { DecreaseArousal(_STATE); }

        if (_STATE < USER_STATE.OPTIMAL_LEVEL) { IncreaseArousal(_STATE); }
    }

    /// <summary>
    /// The state only selects the direction. The size of the response comes from _TIME_STRENGTH,
    /// which is passed on to the EFFECTOR_STRENGTH overloads.
    /// </summary>
    public void AffectCognitiveLoad(USER_STATE _STATE, EFFECTOR_STRENGTH _TIME_STRENGTH)
    {
        if (_STATE > USER_STATE.OPTIMAL_LEVEL) { Debug.Log("decresing CL"); DecreaseCognitiveLoad(_TIME_STRENGTH); }

        if (_STATE < USER_STATE.OPTIMAL_LEVEL) { Debug.Log("increasing CL"); IncreaseCognitiveLoad(_TIME_STRENGTH); }
        // Exactly one of the three branches runs, so the optimal state is still reported to the
        // agent, with speech only when it is switched on.
        if (_STATE == USER_STATE.OPTIMAL_LEVEL)
        {
            if (SA.speechOn)
                CE.Speak("maintaining current settings");
            SA.AgentSender.SendMsg("CL maintaining current settings");
        }
    }


    public void AffectArousal(USER_STATE _STATE, EFFECTOR_STRENGTH _TIME_STRENGTH)
    {
        if (_STATE > USER_STATE.OPTIMAL_LEVEL) { Debug.Log("decresing AR"); DecreaseArousal(_TIME_STRENGTH); }

        if (_STATE < USER_STATE.OPTIMAL_LEVEL) { Debug.Log("incresing AR"); IncreaseArousal(_TIME_STRENGTH); }
        if (_STATE == USER_STATE.OPTIMAL_LEVEL)
        {
            if (SA.speechOn)
                CE.Speak("maintaining current settings");
            // The "AR" prefix separates this report from the "CL" one sent by AffectCognitiveLoad.
            SA.AgentSender.SendMsg("AR maintaining current settings");
        }
    }

    /// <summary>
    /// Only the three NEGATIVE_* values are handled; any other state falls through every branch
    /// without effect. None of the USER_STATE effectors send anything through SA.AgentSender.
    /// </summary>
    public void IncreaseCognitiveLoad(USER_STATE _STRENGTH)
    {
        if (_STRENGTH == USER_STATE.NEGATIVE_LOW)
        {
            Debug.Log("V1 Increasing CL l:0");
            if (SA.speechOn)
                CE.Speak("increasing complexity and disabling occlusion");

            // OccludeInformation(0) is the argument used on every increase path, while 1 appears
            // only on the strongest decrease paths.
            CE.OccludeInformation(0);
        }
        if (_STRENGTH == USER_STATE.NEGATIVE_MEDIUM)
        {
            Debug.Log("V1 Increasing CL l:1");
            if (SA.speechOn)
                CE.Speak("increasing complexity, showing edges and disabling occlusion");
            CE.OccludeInformation(0);

            CE.displayEdges();
        }
        // HIGH makes the same CE calls as MEDIUM, so the two levels differ only in the logged
        // text.
        if (_STRENGTH == USER_STATE.NEGATIVE_HIGH)
        {
            Debug.Log("V1 Increasing CL l:2");
            if (SA.speechOn)
                CE.Speak("increasing complexity, showing edges and disabling occlusion");

            CE.OccludeInformation(0);

            CE.displayEdges();
        }
    }

    /// <summary>
    /// Only POSITIVE_* values are handled. For example, POSITIVE_HIGH calls hideEdges and then
    /// OccludeInformation(1), POSITIVE_MEDIUM stops after hideEdges, and POSITIVE_LOW makes no CE
    /// call besides Speak.
    /// </summary>
    public void DecreaseCognitiveLoad(USER_STATE _STRENGTH)
    {
        if (_STRENGTH == USER_STATE.POSITIVE_LOW)
        {
            if (SA.speechOn)
                CE.Speak("decreasing complexity hiding edges");
            Debug.Log("V1 Dectreasing CL l:0");
        }
        if (_STRENGTH == USER_STATE.POSITIVE_MEDIUM)
        {
            Debug.Log("V1 Dectreasing CL l:1");
            if (SA.speechOn)
                CE.Speak("decreasing complexity, hiding edges and creating occlusion");
            CE.hideEdges();
        }
        if (_STRENGTH == USER_STATE.POSITIVE_HIGH)
        {
            Debug.Log("V1 Dectreasing CL l:2");
            if (SA.speechOn)
                CE.Speak("decreasing complexity, hiding edges and creating occlusion");

            CE.hideEdges();

            CE.OccludeInformation(1);
        }
    }

    /// <summary>
    /// No branch here calls any CE method other than Speak, so the scene is not changed; only
    /// spoken and logged text is produced.
    /// </summary>
    public void IncreaseArousal(USER_STATE _STRENGTH)
    {
        if (_STRENGTH == USER_STATE.NEGATIVE_LOW)
        {
            if (SA.speechOn)
                CE.Speak("low intensity cue");
            Debug.Log("V1 Increasing AR l:0");
        }
        if (_STRENGTH == USER_STATE.NEGATIVE_MEDIUM)
        {
            if (SA.speechOn)
                CE.Speak("high intensity cue and increasing sounds");
            Debug.Log("V1 Increasing AR l:1");
        }
        if (_STRENGTH == USER_STATE.NEGATIVE_HIGH)
        {
            Debug.Log("V1 Increasing AR l:2");
            if (SA.speechOn)
                CE.Speak("high intensity cue and increasing sounds");
        }
    }

    /// <summary>
    /// All three POSITIVE_* levels call ResetSalientArea and differ only in the text spoken and
    /// logged.
    /// </summary>
    public void DecreaseArousal(USER_STATE _STRENGTH)
    {
        if (_STRENGTH == USER_STATE.POSITIVE_LOW)
        {
            Debug.Log("V1 Decreasing AR l:0");
            if (SA.speechOn)
                CE.Speak("disabling cues");

            CE.ResetSalientArea();
        }
        if (_STRENGTH == USER_STATE.POSITIVE_MEDIUM)
        {
            Debug.Log("V1 Decreasing AR l:1");
            if (SA.speechOn)
                CE.Speak("disabling cues and lowering sounds");
            CE.ResetSalientArea();
        }
        if (_STRENGTH == USER_STATE.POSITIVE_HIGH)
        {
            Debug.Log("V1 Decreasing AR l:2");
            if (SA.speechOn)
                CE.Speak("disabling cues and lowering sounds");
            CE.ResetSalientArea();
        }
    }






    //
    // ---------------------------------- EFFECT STATE WITH EFFECTOR STRENGTH -------------------
    //

    public void IncreaseCognitiveLoad(EFFECTOR_STRENGTH _TIME_STRENGTH)
    {
        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.LOW)
        {
            // The FobiaGUI level is read from CE.guiGO on every call, and this line throws if that
            // object has no FobiaGUI. Occlusion is cleared only when the level is above zero;
            // otherwise LOW just announces complexity level three.
            if (CE.guiGO.GetComponent<FobiaGUI>().level > 0)
            {
                CE.OccludeInformation(0);

                SA.AgentSender.SendMsg("CL setting complexity level three and disabling occlusion");
                if (SA.speechOn)
                    CE.Speak("setting complexity level three and disabling occlusion");
            }
            else
            {
                SA.AgentSender.SendMsg("CL setting complexity level three");
                if (SA.speechOn)
                    CE.Speak("setting complexity level three");
            }
        }

        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.MEDIUM)
        {
            if (SA.speechOn)
                CE.Speak("setting complexity level four and showing connections");
            SA.AgentSender.SendMsg("CL setting complexity level four and showing connections");
            CE.OccludeInformation(0);

            CE.displayEdges();
        }

        // HIGH repeats MEDIUM exactly: the same speech, the same message, then clearing occlusion
        // and showing edges.
        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.HIGH)
        {
            if (SA.speechOn)
                CE.Speak("setting complexity level four and showing connections");
            SA.AgentSender.SendMsg("CL setting complexity level four and showing connections");
            CE.OccludeInformation(0);
            CE.displayEdges();
        }
    }

    /// <summary>
    /// Responses grow with strength: LOW only reports level two, MEDIUM adds hideEdges, and HIGH
    /// adds OccludeInformation(1) after hideEdges.
    /// </summary>
    public void DecreaseCognitiveLoad(EFFECTOR_STRENGTH _TIME_STRENGTH)
    {
        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.LOW)
        {
            if (SA.speechOn)
                CE.Speak("setting complexity level two");
            SA.AgentSender.SendMsg("CL setting complexity level two");
        }

        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.MEDIUM)
        {
            if (SA.speechOn)
                CE.Speak("setting complexity level one and hiding connections");
            SA.AgentSender.SendMsg("CL setting complexity level one and hiding connections");
            CE.hideEdges();
        }

        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.HIGH)
        {
            if (SA.speechOn)
                CE.Speak("creating occlusion, setting complexity level one and hiding connections");
            SA.AgentSender.SendMsg("CL creating occlusion, setting complexity level one and hiding connections");

            CE.hideEdges();

            // Called after hideEdges, in the same order as the POSITIVE_HIGH branch of the
            // USER_STATE overload.
            CE.OccludeInformation(1);
        }
    }

    /// <summary>
    /// Each strength only reports through speech and SA.AgentSender. The text names a cue and a
    /// sonification strength, but no CE method is called here.
    /// </summary>
    public void IncreaseArousal(EFFECTOR_STRENGTH _TIME_STRENGTH)
    {
        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.LOW)
        {
            if (SA.speechOn)
                CE.Speak("showing low intensity cue");
            SA.AgentSender.SendMsg("AR showing low intensity cue");
        }

        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.MEDIUM)
        {
            if (SA.speechOn)
                CE.Speak("showing high intensity cue and using medium sonification strength");
            SA.AgentSender.SendMsg("AR showing high intensity cue and using medium sonification strength");
        }

        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.HIGH)
        {
            if (SA.speechOn)
                CE.Speak("showing high intensity cue and using high sonification strength");
            SA.AgentSender.SendMsg("AR showing high intensity cue and using high sonification strength");
        }
    }

    /// <summary>
    /// Every strength calls ResetSalientArea after reporting, and only LOW and MEDIUM also write a
    /// Debug.Log line.
    /// </summary>
    public void DecreaseArousal(EFFECTOR_STRENGTH _TIME_STRENGTH)
    {
        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.LOW)
        {
            Debug.Log("Decreasing AR l:0");
            if (SA.speechOn)
                CE.Speak("disabling visual cues");
            SA.AgentSender.SendMsg("AR disabling visual cues");
            CE.ResetSalientArea();
        }

        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.MEDIUM)
        {
            Debug.Log("Decreasing AR l:1");
            if (SA.speechOn)
                CE.Speak("disabling cues and using low sonification strength");
            SA.AgentSender.SendMsg("AR disabling cues and using low sonification strength");
            CE.ResetSalientArea();
        }

        if (_TIME_STRENGTH == EFFECTOR_STRENGTH.HIGH)
        {
            if (SA.speechOn)
                CE.Speak("disabling cues and using low sonification strength");
            SA.AgentSender.SendMsg("AR disabling cues and using low sonification strength");
            CE.ResetSalientArea();
        }
    }
}
