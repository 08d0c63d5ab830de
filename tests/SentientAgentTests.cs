/*
 * Tests the agent of the "sentient" scene: the assistance round's spoken lines and the order of
 * its textures, how cognitive-load states change the GUI's occlusion level, the strength rules of
 * the state classifier, and the duty cycle and messenger drawing. Each test first builds the scene
 * with MainScene.Run, which resets the shared static state. It then drives more frames or commands
 * through Run, which adds a new Host to the scene already built, or calls the agent's components
 * directly. Engine state is static, so the order of these calls matters.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class SentientAgentTests
{
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Builds nothing and resets nothing, so the commands continue the scene MainScene.Run left.
    /// The lock matches MainScene.Run's, because script threads may still be writing to the log.
    /// </summary>
    static string Run(string commands) { var log = new StringWriter(); new Host(log, false).Run(new StringReader(commands)); lock (log) return log.ToString(); }

    [Fact]
    public void AssistanceRoundSpeaksTellsTheAgentAndFlashesThePrimeThenTheMask()
    {
        MainScene.Run("frames 2\n", "sentient");
        // The window is set before StartUserAssistance is sent, so the round reads this value and
        // not the scene's.
        Find<DetectStates>("SentientAgent").windowDuration = 0.2f;
        string log = Run("send SentientAgent StartUserAssistance\nframes 200\n");

        Assert.Contains("speak: detecting user state", log);
        Assert.Contains("[detectionTexture]", log);
        Assert.Contains("speak: user cognitive load  ", log);
        // IndexOf returns -1 when a marker is absent, so prime > 0 also requires the prime to
        // appear at all, and mask > prime requires the mask to be logged after it.
        int prime = log.IndexOf("[subliminalPrime]"), mask = log.IndexOf("[metaMask]");
        Assert.True(prime > 0 && mask > prime);
        // The mask shows in the log but is no longer among the current frame's GUI draws.
        Assert.DoesNotContain(Engine.GuiDraws, d => d.Contains("metaMask"));
        // The listener shows the state that the sender wrote to the agent in GuiInterface's panel.
        for (int i = 0; i < 200 && !Engine.GuiDraws.Any(d => d.Contains("\"CL ")); i++) { Engine.Frame(); Thread.Sleep(5); }
        Assert.Contains(Engine.GuiDraws, d => d.StartsWith("Label (1066.7,410") && d.Contains(" AR "));
    }

    [Fact]
    public void TooHighLoadOccludesAndTooLowLifts()
    {
        MainScene.Run("frames 5\n", "sentient");
        var affect = Find<AffectUser>("SentientAgent");
        // POSITIVE_HIGH sets the FobiaGUI level to 1 and draws texture1 from x 480 to 1920, the
        // right three quarters of a 1920-wide screen.
        affect.AffectCognitiveLoad(USER_STATE.POSITIVE_HIGH);
        Run("frames 2\n");
        Assert.Equal(1, Find<FobiaGUI>("GUI").level);
        Assert.Contains("DrawTexture (480,0,1440,1080) [texture1]", Engine.GuiDraws);

        // NEGATIVE_MEDIUM brings the level back to 0.
        affect.AffectCognitiveLoad(USER_STATE.NEGATIVE_MEDIUM);
        Run("frames 2\n");
        Assert.Equal(0, Find<FobiaGUI>("GUI").level);
    }

    [Fact]
    public void StrengthGrowsAwayFromOptimalOnBothSidesAndStopsAtHigh()
    {
        MainScene.Run("frames 2\n", "sentient");
        var detect = Find<DetectStates>("SentientAgent");
        var low = new List<USER_STATE> { USER_STATE.NEGATIVE_LOW };
        var got = EFFECTOR_STRENGTH.NONE;
        // Each call classifies the whole list so far, first [NEGATIVE_LOW, NEGATIVE_MEDIUM] and
        // then with NEGATIVE_HIGH added. Only the last result is kept, and it must be MEDIUM.
        foreach (var s in new[] { USER_STATE.NEGATIVE_MEDIUM, USER_STATE.NEGATIVE_HIGH }) { low.Add(s); got = detect.CogClassifyTimestep(low); }
        Assert.Equal(EFFECTOR_STRENGTH.MEDIUM, got);

        var ar = new List<USER_STATE> { USER_STATE.NEGATIVE_LOW, USER_STATE.OPTIMAL_LEVEL };
        // A history ending on OPTIMAL_LEVEL leaves ARcounterStrength at 0.
        detect.ArClassifyTimestep(ar);
        Assert.Equal(0, detect.ARcounterStrength);

        var high = new List<USER_STATE>();
        // Five POSITIVE_LOW steps, with the list growing from one entry to five. The last call's
        // result must be HIGH.
        for (int i = 0; i < 5; i++) { high.Add(USER_STATE.POSITIVE_LOW); got = detect.ArSimpleTimestep(high); }
        Assert.Equal(EFFECTOR_STRENGTH.HIGH, got);
    }

    [Fact]
    public void DutyCycleAlternatesAndTheMessengerFades()
    {
        MainScene.Run("frames 2\n", "sentient");
        // Both duty-cycle names must be logged within the two seconds, so the high and low phases
        // each occur at least once.
        string log = Run("wait 2\n");
        Assert.Contains("DutyCycleHigh", log);
        Assert.Contains("DutyCycleLow", log);

        // The label appears two frames after write and has gone 120 frames later.
        Find<Messenger>("GUI").write("node added", new GUIStyle(), new Rect(10, 10, 300, 30));
        Run("frames 2\n");
        Assert.Contains("Label (10,10,300,30) \"node added\"", Engine.GuiDraws);
        Run("frames 120\n");
        Assert.DoesNotContain("Label (10,10,300,30) \"node added\"", Engine.GuiDraws);
    }
}
