/*
 * Records arousal and cognitive-load readings, grades the latest one into a USER_STATE band, and
 * turns the run of recent grades into an EFFECTOR_STRENGTH. DetectionWindow shows the detection
 * texture; CallSsi hides it, stores one reading of each kind and starts the subliminal sequence,
 * which OnGUI draws as a prime followed by a mask. ProvideUserState needs a prior CallSsi because
 * it reads the newest raw value, and the grade it appends is what the timestep methods compare.
 * Each classifier also leaves its result in a public field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;




class DetectStates : MonoBehaviour {


	/// <summary>
	/// Set once the prime has been drawn twice; HideMask clears it.
	/// </summary>
	bool showMask;

	int w = 400;
	int h = 400;
	private Texture2D subliminalTexture = null;
	public Texture2D subliminalPrime;
	public Texture2D metaMask;
	public Texture2D emptyTexture;

	int subliminalCounter;
	private bool showSubliminal;

	private UnityToSSI ssi;
	private AffectUser AffectState;
	private SentientAgent SA;


	public CameraNavigation mainCamera;
	private Vector3 cameraStart;

	public Texture2D detectionTexture;
	public bool showDetection;

	float firstDelay = 5.0f;
	public float repeatRate = 60.0f;
	
	public float windowDuration;

	int arousalIndex = 3;
	int CognitiveLoadIndex = 1;

	int activityIndex = 5;
	int heartIndex = 7;


	public USER_STATE _CLASSIFIED_STATE;

	float xIncrement = 2.5f;

	/// <summary>
	/// Readings whose absolute value is below a neutral range grade as OPTIMAL_LEVEL; above the
	/// matching range (0.5) they grade as HIGH of their sign.
	/// </summary>
	float cogNeutralRange = 0.025f;
	float arousalNeutralRange = 0.025f;
	float arousalRange = 0.5f;
		
	float cognitiveRange = 0.5f;


	/// <summary>
	/// Number of equal bands between 0 and the range; it is used as a float divisor and cast to int
	/// as the loop start, so 3 gives bands for i = 2, 1, 0.
	/// </summary>
	float intenistyClasses = 3.0f;

	int timestepRange = 3;

	public EFFECTOR_STRENGTH _INTERVENTION_STRENGTH;


	/// <summary>
	/// Running counters carried between calls of CogClassifyTimestep and ArClassifyTimestep; only
	/// an optimal grade resets them.
	/// </summary>
	public int CLcounterStrength = 0;
	public int ARcounterStrength = 0;

	int waitCycles = 1;
	/// <summary>
	/// Counters for the Simple timestep methods; a grade on one side of optimal resets the other
	/// side's counter.
	/// </summary>
	public int CLPosStrength = 0;
	public int ARPosStrength = 0;
	public int CLNegStrength = 0;
	public int ARNegStrength = 0;

	public int InterventionStrengthCnt = 0;
	

	float signalAmplification = 5.0F;

	float peakTreshold;

	/// <summary>
	/// CallSsi appends one value each to the arousal and cognitive raw histories; ProvideUserState
	/// reads their last entries and fills the matching classified lists.
	/// </summary>
	public List<float> rawArousalHistory = new List<float>();
	public List<float> rawCognitiveHistory = new List<float>();
	public List<float> rawActivityHistory = new List<float>();
	public List<float> rawHeartHistory = new List<float>();
	public List<USER_STATE> classifiedArousalHistory = new List<USER_STATE>();
	public List<USER_STATE> classifiedCognitiveHistory = new List<USER_STATE>();
	public List<USER_STATE> classifiedActivityHistory = new List<USER_STATE>();
	public List<USER_STATE> classifiedHeartHistory = new List<USER_STATE>();






	// Use this for initialization
	void Start () {

		// Lookups by object name; if an object is absent, Find returns null and the GetComponent
		// call on it throws.
		SA = GameObject.Find("SentientAgent").GetComponent("SentientAgent") as SentientAgent;
		ssi = GameObject.Find("Sensors").GetComponent("UnityToSSI") as UnityToSSI;
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent("CameraNavigation") as CameraNavigation;	
		cameraStart = mainCamera.transform.position;
		windowDuration = 20.0F;
		
	}

	void OnGUI(){
		
		if ( showDetection){
			GUI.DrawTexture(new Rect(Screen.width / 2, Screen.height / 3, w, h), detectionTexture);

		}
		if (showSubliminal) {
						// OnGUI can run more than once per frame, so the prime is drawn for two
						// OnGUI passes, not two frames.
						if(subliminalCounter < 2) { 
								GUI.DrawTexture (new Rect (Screen.width / 2, Screen.height / 3, w, h), subliminalTexture);

									
								Debug.Log(subliminalTexture.name);
								 
								subliminalCounter++;
							
							
						}
						// From the third pass the mask is drawn instead, until HideMask clears
						// both flags 1.5 s after it starts.
						if(subliminalCounter==2){
								showMask=true;
						} 
		
						
						if(showMask){
								GUI.DrawTexture (new Rect (Screen.width / 2, Screen.height / 3, w, h), metaMask);
								StartCoroutine("HideMask");
						}
		}

 
	}

	/// <summary>
	/// Shows the detection texture, which stays up until CallSsi hides it.
	/// </summary>
	public void DetectionWindow(){
		SA.CE.Speak("detecting user state");
		showDetection = true; 
	}

	public void CallSsi(){
		showDetection = false; 
		
		// Each reading comes from ssi.FakeCallSsi with bounds -1 and 1 and is stored raw; grading
		// waits for ProvideUserState.
		float arousal = ssi.FakeCallSsi(-1.0f, 1.0f); 
		float cognitive = ssi.FakeCallSsi(-1.0f, 1.0f); 
		
		rawArousalHistory.Add(arousal);
		rawCognitiveHistory.Add(cognitive);
		
		Debug.Log("Arousal " + arousal + " cognitive " + cognitive);

		//Look in case at the current state of information, see if subliminal cue can be given
		StartCoroutine("StartSubSequence");

		
	}

	private IEnumerator StartSubSequence(){
		subliminalCounter=0;
		subliminalTexture = subliminalPrime;
		// The prime is set before the delay, but OnGUI draws it only after 1 s, when
		// showSubliminal turns on.
		yield return new WaitForSeconds(1.0F );
		showSubliminal = true;
	}
	
	private IEnumerator HideMask(){
		yield return new WaitForSeconds(1.5F );
		showSubliminal = false;
		showMask = false;
	}

	
	/// <summary>
	/// Grades the newest raw reading for "cognitiveLoad" or "arousal" and appends the grade to the
	/// matching classified history. Any other key returns NOT_CLASSIFIED and records nothing; an
	/// empty raw history makes the index -1 and throws.
	/// </summary>
	public USER_STATE ProvideUserState(string internalState){
		
		
		if (internalState == "cognitiveLoad"){
			USER_STATE cognitiveLoadClassified = ClassifyStateIntensity(rawCognitiveHistory[rawCognitiveHistory.Count - 1], cognitiveRange, cogNeutralRange);
			classifiedCognitiveHistory.Add(cognitiveLoadClassified);
			return cognitiveLoadClassified;
		}
			else if (internalState == "arousal"){
			USER_STATE arousalClassified = ClassifyStateIntensity(rawArousalHistory[rawArousalHistory.Count - 1], arousalRange, arousalNeutralRange);	
			classifiedArousalHistory.Add(arousalClassified);
			return arousalClassified;
		}

		return USER_STATE.NOT_CLASSIFIED;

	}





	/// <summary>
	/// Grades a reading by its absolute value. With range 0.5, neutral 0.025 and 3 classes, a
	/// reading below 0.025 is OPTIMAL_LEVEL and one above 0.5 is HIGH. Otherwise the loop tests
	/// thresholds 0.167, 0.333 and 0.5 in turn for LOW, MEDIUM and HIGH of the reading's sign. So
	/// 0.25 fails 0.167, passes 0.333 and gives POSITIVE_MEDIUM, while -0.1 gives NEGATIVE_LOW. An
	/// absolute value of exactly 0.5 passes none of them and falls through to NOT_CLASSIFIED.
	/// </summary>
	public USER_STATE ClassifyStateIntensity(float signalPeak, float signalRange, float neutralRange){
		// This gets a range, a classified value between -n and +n for peaks and dips
		
		
		if ( Mathf.Abs(signalPeak) < neutralRange){
			_CLASSIFIED_STATE = USER_STATE.OPTIMAL_LEVEL;
			return _CLASSIFIED_STATE;
		}
		else if ( Mathf.Abs(signalPeak) > signalRange){
			
			if (signalPeak > 0 ){
				_CLASSIFIED_STATE = USER_STATE.POSITIVE_HIGH;
				return _CLASSIFIED_STATE;
			}
			else if (signalPeak < 0){
				_CLASSIFIED_STATE = USER_STATE.NEGATIVE_HIGH;
				return _CLASSIFIED_STATE;
			}
		}


		else {
			for (int i = ((int)intenistyClasses-1); i >= 0; i--)
			{

				// The threshold for class i is the range minus i band widths, so a higher i means
				// a tighter bound and a lower intensity.
				if ( Mathf.Abs(signalPeak)< (signalRange - ((signalRange / intenistyClasses) * i)))
				
				{
					
					if (signalPeak > 0 ){
						if (i  == 0 ){
							_CLASSIFIED_STATE = USER_STATE.POSITIVE_HIGH;
							return _CLASSIFIED_STATE;
						}
						else if  (i  == 1 ){
							_CLASSIFIED_STATE = USER_STATE.POSITIVE_MEDIUM;
							return _CLASSIFIED_STATE;
						}
						else if  (i  == 2 ){
							_CLASSIFIED_STATE = USER_STATE.POSITIVE_LOW;
							return _CLASSIFIED_STATE;
						}
					}
					
					if (signalPeak < 0 ){
						if (i == 0 ){
							_CLASSIFIED_STATE = USER_STATE.NEGATIVE_HIGH;
							return _CLASSIFIED_STATE;
						}
						if ( i == 1 ){
							_CLASSIFIED_STATE = USER_STATE.NEGATIVE_MEDIUM;
							return _CLASSIFIED_STATE;
						}
						if ( i == 2 ){
							_CLASSIFIED_STATE = USER_STATE.NEGATIVE_LOW;
							return _CLASSIFIED_STATE;
						}
					}
				}
				
			}
		}
		_CLASSIFIED_STATE = USER_STATE.NOT_CLASSIFIED;
		return _CLASSIFIED_STATE;
		
	}

		
	/// <summary>
	/// Tracks a running counter from the last two grades: it goes up while the grade holds or moves
	/// away from optimal and down when it moves back, and is capped at HIGH. The comparisons rely
	/// on the declared order of USER_STATE values.
	/// </summary>
	public EFFECTOR_STRENGTH CogClassifyTimestep(List<USER_STATE> signalHistory){

		if ( signalHistory.Count >= 2) {
			int s  = signalHistory.Count-1;
			
			
			// An optimal grade resets the counter to 0; neither branch below matches it, so the
			// call returns the strength for 0.
			if  (  signalHistory[s] == USER_STATE.OPTIMAL_LEVEL)
			{
				CLcounterStrength = 0;
			}
			
			

			if ( signalHistory[s] > USER_STATE.OPTIMAL_LEVEL){
				if (signalHistory[s] >= signalHistory[s-1]){
					CLcounterStrength++;
					Debug.Log("CL positive growing");	
				}
				if (signalHistory[s] < signalHistory[s-1]){
					CLcounterStrength--;
					Debug.Log("CL positive dropping");	
				}			
			}

			if ( signalHistory[s] < USER_STATE.OPTIMAL_LEVEL){
				if (signalHistory[s] > signalHistory[s-1]){
					CLcounterStrength--;
					Debug.Log("CL negative dropping");	
				}
				// Equal consecutive grades count up on either side, so a grade that holds steady
				// keeps raising the strength.
				if (signalHistory[s] <= signalHistory[s-1]){
					CLcounterStrength++;
					Debug.Log("CL negative growing");	
				}	
			}

			// Maximize intervention, otherwise timestepCount
			if (CLcounterStrength >= ((int)EFFECTOR_STRENGTH.HIGH)){
				_INTERVENTION_STRENGTH = EFFECTOR_STRENGTH.HIGH;
			}
			else {
				_INTERVENTION_STRENGTH = (EFFECTOR_STRENGTH)CLcounterStrength;
			}
				
			return _INTERVENTION_STRENGTH;
			}
			
		else {
		// With fewer than two grades the counter is left as it was and NONE is returned.
		Debug.Log("not enough history for decision");
		_INTERVENTION_STRENGTH = EFFECTOR_STRENGTH.NONE; 
			return _INTERVENTION_STRENGTH;
		}
			
			
	}

	
	/// <summary>
	/// Same as CogClassifyTimestep, for arousal.
	/// </summary>
	public EFFECTOR_STRENGTH ArClassifyTimestep(List<USER_STATE> signalHistory){


				
		// Uses its own ARcounterStrength, so arousal and cognitive runs don't affect each other's
		// counts.
		if ( signalHistory.Count >= 2) {
			int ar  = signalHistory.Count-1;
				
			if  (  signalHistory[ar] == USER_STATE.OPTIMAL_LEVEL)
			{
				ARcounterStrength = 0;
			}
			
			if ( signalHistory[ar] > USER_STATE.OPTIMAL_LEVEL ){
				if (signalHistory[ar] >= signalHistory[ar-1]){
					ARcounterStrength++;
					Debug.Log("AR positive growing");	
					
				}
				if (signalHistory[ar] < signalHistory[ar-1]){
					ARcounterStrength--;
					Debug.Log("AR positive dropping");	
				}			
			}
			
			if ( signalHistory[ar] < USER_STATE.OPTIMAL_LEVEL){
				if (signalHistory[ar] > signalHistory[ar-1]){
					ARcounterStrength--;
					Debug.Log("AR negative dropping");	
					
				}
				if (signalHistory[ar] <= signalHistory[ar-1]){
					ARcounterStrength++;
					Debug.Log("AR negative growing");	
					
				}	
			}
			
			if (ARcounterStrength >= ((int)EFFECTOR_STRENGTH.HIGH))
			{
				_INTERVENTION_STRENGTH = EFFECTOR_STRENGTH.HIGH;
			}
			else {
				_INTERVENTION_STRENGTH = (EFFECTOR_STRENGTH)ARcounterStrength;
			}
			
			return _INTERVENTION_STRENGTH;
			
		}
			
		else {
			_INTERVENTION_STRENGTH = EFFECTOR_STRENGTH.NONE; 
			return _INTERVENTION_STRENGTH;
		}
			
			
	}
	
	
		

	/// <summary>
	/// Counts consecutive grades on one side of OPTIMAL_LEVEL. For example, an optimal grade
	/// followed by three grades above it gives NONE, then counts 1, 2 and 3, each cast to
	/// EFFECTOR_STRENGTH and capped at HIGH once the count reaches HIGH's value.
	/// </summary>
	public EFFECTOR_STRENGTH CogSimpleTimestep(List<USER_STATE> signalHistory){
		// The last grade is read before the count check, so an empty list throws here instead of
		// returning NONE; a single grade is logged and gives NONE.
		int s  = signalHistory.Count-1;
		Debug.Log(signalHistory[s].ToString());
		if ( signalHistory.Count >= 2) {
		
			if  (  signalHistory[s] == USER_STATE.OPTIMAL_LEVEL)
			{
					CLNegStrength = 0;
					CLPosStrength = 0;
					Debug.Log("optimal");
				_INTERVENTION_STRENGTH = EFFECTOR_STRENGTH.NONE;
				return _INTERVENTION_STRENGTH;
			}

			if ( signalHistory[s] > USER_STATE.OPTIMAL_LEVEL){
				CLPosStrength++;
				CLNegStrength = 0;
				Debug.Log("CL positive");
				_INTERVENTION_STRENGTH = (EFFECTOR_STRENGTH)CLPosStrength; 
			}
			
			if ( signalHistory[s] < USER_STATE.OPTIMAL_LEVEL){
				CLNegStrength++;
				CLPosStrength = 0;
				Debug.Log("CL negative");
				_INTERVENTION_STRENGTH = (EFFECTOR_STRENGTH)CLNegStrength; 
			}
			
			//Maximize intervention, otherwise negative
			if (CLPosStrength >= ((int)EFFECTOR_STRENGTH.HIGH) || CLNegStrength >= ((int)EFFECTOR_STRENGTH.HIGH)){
				_INTERVENTION_STRENGTH = EFFECTOR_STRENGTH.HIGH;
			}

			return _INTERVENTION_STRENGTH;
		}
		else {
			_INTERVENTION_STRENGTH = EFFECTOR_STRENGTH.NONE; 
			return _INTERVENTION_STRENGTH;
		}
		
		
	}
	
	
	/// <summary>
	/// Same as CogSimpleTimestep, for arousal.
	/// </summary>
	public EFFECTOR_STRENGTH ArSimpleTimestep(List<USER_STATE> signalHistory){
		// Unlike CogSimpleTimestep, nothing is read before the count check, so an empty list gives
		// s = -1 but still reaches the NONE branch.
		int s  = signalHistory.Count-1;
	
			
		if ( signalHistory.Count >= 2) {
					
			if  (  signalHistory[s] == USER_STATE.OPTIMAL_LEVEL)
			{
				ARNegStrength  = 0;
				ARPosStrength = 0;

				_INTERVENTION_STRENGTH = EFFECTOR_STRENGTH.NONE;
				return _INTERVENTION_STRENGTH;
			}
			
			if ( signalHistory[s] > USER_STATE.OPTIMAL_LEVEL){
				ARPosStrength++;
				ARNegStrength = 0;
				Debug.Log("AR positive");	
				_INTERVENTION_STRENGTH = (EFFECTOR_STRENGTH)ARPosStrength; 
			}
			
			if ( signalHistory[s] < USER_STATE.OPTIMAL_LEVEL){
				ARNegStrength++;
				ARPosStrength = 0;
				Debug.Log("AR negative");	
				_INTERVENTION_STRENGTH = (EFFECTOR_STRENGTH)ARNegStrength; 
			}
			
			if (ARPosStrength >= ((int)EFFECTOR_STRENGTH.HIGH) || ARNegStrength >= ((int)EFFECTOR_STRENGTH.HIGH)){
				_INTERVENTION_STRENGTH = EFFECTOR_STRENGTH.HIGH;
			}

			
			return _INTERVENTION_STRENGTH;
		}
			
		else {
			_INTERVENTION_STRENGTH = EFFECTOR_STRENGTH.NONE; 
			return _INTERVENTION_STRENGTH;
		}
			
	}

}
