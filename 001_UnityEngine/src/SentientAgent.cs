/*
 * Runs the assistance cycle: it opens a detection window on DetectStates and waits for its
 * duration. It then reads the cognitive-load and arousal states and announces them by speech and
 * over YARP. Next it picks effector strengths by the current behavior and passes the results to
 * AffectUser. Start looks components up by GameObject name, so objects named "Sensors", "CE" and
 * "SentientAgent" must exist with those components.
 */
using UnityEngine;
using System.Collections;

class SentientAgent : MonoBehaviour
{

	private UnityToSSI ssi;
	public CompositionEngine CE;
	public DetectStates UserState;
	public AffectUser AffectState;
	
	public SentientAgentSender AgentSender;

	public string ar;
	public string cog;

	private USER_STATE _COGNITIVE_LOAD;
	private USER_STATE _AROUSAL;

	private EFFECTOR_STRENGTH _COG_STRENGTH;
	private EFFECTOR_STRENGTH _AR_STRENGTH;

	public SA_BEHAVIOR _CURRENT_BEHAVIOR;
	public NAV_MODE _NAVIGATION;

	public bool startMeasurePhysio=false;
	public bool measureWinRunning=false;
	
	public bool speechOn=true;


	void Start ()
	{
			ssi = GameObject.Find ("Sensors").GetComponent ("UnityToSSI") as UnityToSSI;
			CE = GameObject.Find ("CE").GetComponent ("CompositionEngine") as CompositionEngine;
			UserState = GameObject.Find ("SentientAgent").GetComponent ("DetectStates") as DetectStates;
			AffectState = GameObject.Find ("SentientAgent").GetComponent ("AffectUser") as AffectUser;
			AgentSender=GameObject.Find ("SentientAgent").GetComponent ("SentientAgentSender") as SentientAgentSender;
			_NAVIGATION=NAV_MODE.TASK_NAV;
			_CURRENT_BEHAVIOR=SA_BEHAVIOR.STEP_SIMPLE;

		speechOn=true;
	}

	public void StartUserAssistance ()
	{
		if (_NAVIGATION ==NAV_MODE.FREE_NAV ) {
				
			// Free navigation repeats the cycle, first after 30 s and then every windowDuration +
			// 10 s, so every 70 s for a 60 s window.
			InvokeRepeating ("Assistance", 30f, UserState.windowDuration+10f);	
	
		}
		if(_NAVIGATION==NAV_MODE.TASK_NAV){
			StartCoroutine ("Assistance");	
		}
	}

	public void StopUserAssistance ()
	{
			// CancelInvoke stops only the InvokeRepeating schedule; it does not affect a coroutine
			// started in TASK_NAV mode.
			CancelInvoke ();
	}

	IEnumerator Assistance(){

		measureWinRunning = true;

		UserState.DetectionWindow ();

		yield return new WaitForSeconds (UserState.windowDuration);


		UserState.CallSsi ();
		_COGNITIVE_LOAD = UserState.ProvideUserState ("cognitiveLoad");
		_AROUSAL = UserState.ProvideUserState ("arousal");

		char[] separator={'_'};

		// Each enum name needs at least two underscore-separated parts: a name A_B_C becomes "A
		// B", and a name without '_' throws IndexOutOfRangeException.
		string[]  cogRaw = _COGNITIVE_LOAD.ToString ().Split (separator);
		cog = cogRaw [0] + " " + cogRaw [1];

		string[]  arRaw = _AROUSAL.ToString ().Split (separator);
		ar = arRaw [0] + " " + arRaw [1];

		CE.Speak ("user cognitive load  "+cog+" user arousal "+ar);

		// For example, the message becomes 1 "CL NEGATIVE LOW" "AR OPTIMAL LEVEL".
		AgentSender.SendMsg(1, "CL "+cog, "AR "+ar);


		// For any behavior other than these two, the strengths keep their values from the previous
		// cycle, or their defaults on the first.
		if (_CURRENT_BEHAVIOR == SA_BEHAVIOR.STEP_HISTORY) {

			_COG_STRENGTH = UserState.CogClassifyTimestep (UserState.classifiedCognitiveHistory);
			_AR_STRENGTH = UserState.ArClassifyTimestep (UserState.classifiedArousalHistory);

		}

		if (_CURRENT_BEHAVIOR == SA_BEHAVIOR.STEP_SIMPLE) {
			
			Debug.Log("simple timestep behavior");
			
			_COG_STRENGTH = UserState.CogSimpleTimestep (UserState.classifiedCognitiveHistory);
			_AR_STRENGTH = UserState.ArSimpleTimestep (UserState.classifiedArousalHistory);
		}
		
	
		measureWinRunning = false;
		UseEffectors ();

	}
		
	public void UseEffectors(){
	
	
		// STEP_SIMPLE passes only the states; other behaviors also pass the strengths set in
		// Assistance.
		if(_CURRENT_BEHAVIOR == SA_BEHAVIOR.STEP_SIMPLE){


			AffectState.AffectCognitiveLoad (_COGNITIVE_LOAD);
			AffectState.AffectArousal (_AROUSAL);
			
		}else{
			AffectState.AffectCognitiveLoad (_COGNITIVE_LOAD,_COG_STRENGTH);
			AffectState.AffectArousal (_AROUSAL,_AR_STRENGTH);
		
		}
	
	}
}
