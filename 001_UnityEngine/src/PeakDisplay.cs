/*
 * Polls two signal values from the SSI engine on a timer and shows each one as a bar and a drawn
 * trace. Each poll appends both values to their histories and sets the target heights that the two
 * BarControllers ease towards in their own Update. It then hands a scaled point to each
 * SignalPainter and counts the call. The painters read that counter and repeatRate to decide when
 * their traces wrap back to the start.
 */
using System.Collections.Generic;
using UnityEngine;

public class PeakDisplay : MonoBehaviour
{
    UnityToSSI ssi;
    public List<float> arousalHistory = new List<float>();
    public List<float> cognitiveHistory = new List<float>();
    public SignalPainter arousalSignalPainter;
    public SignalPainter cognitiveSignalPainter;
    public int SSIcallsCounter = 0;
    float firstDelay = 5f;
    public float repeatRate = 5f;
    int arousalIndex = 3;
    int CognitiveLoadIndex = 3;
    float xIncrement = 5.5f;
    float signalAmplification = 5;
    public BarController[] barController = new BarController[3]; //cognitive, arousal, valence

    // Start is called before the first frame update
    void Start()
    {
        ssi = GameObject.Find("SSIEngine").GetComponent("UnityToSSI") as UnityToSSI;

        GameObject barObject1 = GameObject.Find("arousalBar");
        GameObject barObject2 = GameObject.Find("cognitiveBar");
        barController[0] = (BarController)barObject1.GetComponent(typeof(BarController));
        barController[1] = (BarController)barObject2.GetComponent(typeof(BarController));

        arousalSignalPainter = GameObject.Find("arousalPainter").GetComponent("SignalPainter") as SignalPainter;
        cognitiveSignalPainter = GameObject.Find("cognitivePainter").GetComponent("SignalPainter") as SignalPainter;

        // The first poll comes after 5 seconds, then one follows every repeatRate seconds.
        InvokeRepeating("CallSsi", firstDelay, repeatRate);
    }

    void CallSsi(){
        float arousal = ssi.CallSsi(arousalIndex);
        float cognitiveLoad = ssi.CallSsi(1);
        arousalHistory.Add(arousal);
        cognitiveHistory.Add(cognitiveLoad);

        // Slot 0 holds the arousal bar and slot 1 the cognitive bar. Each target height is the
        // bar's first height plus ten times the value, so a value of 0.5 on a bar first 1 high
        // gives 6.
        barController[0].newScale.y = barController[0].firstScale.y + arousal*signalAmplification*2;
        barController[1].newScale.y = barController[1].firstScale.y + cognitiveLoad*signalAmplification*2;

        Debug.Log("arousal: " + barController[0].newScale.y + "ssi: " + arousal + " amplified: " + arousal*signalAmplification);
        Debug.Log("cogniitve: " + barController[1].newScale.y + "ssi: " + cognitiveLoad + " amplified: " + cognitiveLoad*signalAmplification);

        // The traces get a third of the amplified value, so 0.5 becomes about 0.83 above the
        // painter's start height.
        arousalSignalPainter.newPoint(arousal*signalAmplification/3);
        cognitiveSignalPainter.newPoint(cognitiveLoad*signalAmplification/3);

        SSIcallsCounter++;
    }
}
