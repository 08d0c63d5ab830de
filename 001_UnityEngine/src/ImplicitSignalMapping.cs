/*
 * Drives the "dome" visuals from bodily signals. Heart rate, normalised to 0..1, tints the dome
 * colour through three curves. Skin conductance, also normalised, switches node meshes between
 * cube and sphere with hysteresis through StandardGeometryProvider. FixedUpdate flashes the dome
 * emission on each computed heartbeat and lets it decay. Without a CompositionEngine, the
 * inspector values HRValue and GSRValue are used, only clamped.
 */
using UnityEngine;

public class ImplicitSignalMapping : MonoBehaviour {
	
	/// <summary>
	/// Status starts at CHANGED, the first value, so the first crossing of either threshold always
	/// switches the mesh.
	/// </summary>
	enum STATES{
		CHANGED,
		SUP,
		INF
	}
	
	public float HRValue;  
	public float GSRValue ;    
	
	public float textureMultiplierHigh = 1.0f;
    public float textureMultiplierLow;
    public float textureMultiplierStep = 0.3f;
    public float textureMultiplierCurrent = 1.0f;
    float lastBeatTime;
	
	public AnimationCurve ColorMappingRed = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	public AnimationCurve ColorMappingBlue = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	public AnimationCurve ColorMappingGreen = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	
	private Material DomeMaterial;
	StandardGeometryProvider gp;
	CompositionEngine ce;
	
	
	/// <summary>
	/// Between 0.4 and 0.6 nothing changes, so a value hovering near one threshold does not swap
	/// meshes every frame.
	/// </summary>
	float hysteresis_supr = 0.6f;
	float hysteresis_inf =  0.4f ;
	
	STATES Status;
	
	// Use this for initialization
	void Start () 
	{
		GameObject domeGO = GameObject.Find("dome");
		if (domeGO != null) {
			DomeMaterial = domeGO.GetComponent<MeshRenderer> ().materials [0];			
		}
		
		GameObject CEGO = GameObject.Find("CE");
		if (CEGO != null) {
			ce = CEGO.GetComponent<CompositionEngine>();		
		}
		
		gp = ScriptableObject.CreateInstance<StandardGeometryProvider>();
		lastBeatTime = Time.timeSinceLevelLoad;		
	}
	
	// Update is called once per frame
	void Update () {

        if (ce == null)
        {
            HRValue = Mathf.Clamp01(HRValue);
            GSRValue = Mathf.Clamp01(GSRValue);
        }
        else {
            // A rate of 130 gives (130 - 110) / 40 = 0.5. Rates at or below 110 give 0, and rates
            // at or above 150 give 1.
            HRValue = Mathf.Clamp01((ce.HRvalue - 110) / 40);
            // HRvalue is currently set to 110:150
            GSRValue = Mathf.Clamp01(ce.EDAvalue / 100);
        }
		
		if(DomeMaterial != null){
			DomeMaterial.color = new Color (ColorMappingRed.Evaluate(HRValue),
		                                    ColorMappingGreen.Evaluate(HRValue),
		                                    ColorMappingBlue.Evaluate(HRValue));
		}
		else{
			Debug.Log("Dome material not found");
		}
		
		
			
		// Once cubes are set at 0.7, a fall to 0.5 keeps them; only a value below 0.4 brings
		// spheres back.
		if(GSRValue > hysteresis_supr && Status != STATES.SUP)
		{
			gp.SwithcNodeMeshes("cube");
			Status = STATES.SUP;
			return;
			
		}
		else	
			if(GSRValue < hysteresis_inf && Status != STATES.INF)		
			{
				gp.SwithcNodeMeshes("sphere");	
				Status = STATES.INF;
				return;
			}
		
	}
	
	
	void FixedUpdate()
    {
        // Keeps High at least Low and both inside 0..1. If Low exceeds High, both end up equal.
        textureMultiplierHigh = Mathf.Clamp01(Mathf.Max(textureMultiplierHigh, textureMultiplierLow));
        textureMultiplierLow = Mathf.Clamp01(Mathf.Min(textureMultiplierHigh, textureMultiplierLow));
        textureMultiplierStep = Mathf.Clamp01(textureMultiplierStep);

        textureMultiplierCurrent = Mathf.Max(Mathf.Min(textureMultiplierCurrent, textureMultiplierHigh), textureMultiplierLow);

        float currentTime = Time.timeSinceLevelLoad;
        
        float HR_Time;
        if (ce != null && ce.HRvalue != 0)
        {
            // Beat interval in seconds is 60 / rate: at 120 the pulse fires every 0.5 s. With no
            // rate it is 1 s.
            HR_Time = 60 / ce.HRvalue;
        }
        else
        {
            // Integer division gives exactly 1 second.
            HR_Time = 60 / 60;
        }
        // Each beat restarts the pulse at High.
        if (currentTime - lastBeatTime > HR_Time)
        {
            textureMultiplierCurrent = textureMultiplierHigh;
            lastBeatTime = currentTime;
        }

        // With High 1, Low 0 and step 0.3, the beat step shows 0.7, then 0.4, 0.1 and -0.2. The
        // clamp above then holds it at 0 from the next step on.
        if (textureMultiplierCurrent > textureMultiplierLow)
        {
            textureMultiplierCurrent -= textureMultiplierStep;
        }
        
        if (DomeMaterial != null)
        {
            DomeMaterial.SetColor("_Emission", new Color(textureMultiplierCurrent, textureMultiplierCurrent, textureMultiplierCurrent));
        }
    }
}
