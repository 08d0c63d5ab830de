/*
 * Draws a 100×100 marker texture at one point of a 3×3 grid around the screen centre, chosen with
 * keys 1–9, or at all nine points once A turns show-all on. The marker position lives in
 * posLeft/posTop. OnGUI sets it from key events, and in show-all mode it also uses it as a scratch
 * cursor, which is why Update resets it when show-all ends. Escape quits the application.
 */
using UnityEngine;

public class CalibrationPoints : MonoBehaviour {
	
	float posLeft;
	float posTop;
	float posLeft2;
	float posTop2;
	
	float	centerLeft;
	float	centerTop;
	
	float	w;
	float	h;
	public float offsetLeft;
	public float offsetTop;
	
	bool showAll;
	
	int currentPt;
	public Texture pointTex;
	
	/*
	 * 1 2 3
	 * 4 5 6  
	 * 7 8 9 
	 * 0 hides the point
	 */
		 

	// Use this for initialization
	void Start () {
	
		// Subtracting 50, half the 100-pixel marker size, centres the marker; on a 1080-pixel-high
		// screen centerTop is 540 - 50 = 490.
		centerTop=Screen.height/2-50;
		centerLeft=Screen.width/2-50;
		
		// These assignments replace any value set in the Inspector for the two public offsets.
		offsetLeft=1300;
		offsetTop=300;
		
		// -100 with a 100-pixel size puts the marker wholly above and left of the screen, which is
		// the hidden state key 0 also uses.
		posLeft=-100;
		posTop=-100;
		
		posLeft2=Screen.width/8;
		posTop2=Screen.height/2;
		
		w=100;
		h=100;
}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetKeyUp(KeyCode.A)) {
			showAll=!showAll;
			// The show-all drawing leaves posLeft/posTop at point 9, so without this reset the
			// single marker would stay drawn there.
			if(!showAll){
				posLeft=-100;
				posTop=-100;
			}
			
	}   
		
	}
	
	void OnGUI(){
	
	Event e = Event.current;
	if (e.isKey){	
		
		if(e.keyCode==KeyCode.Escape){
			Application.Quit();
		}
		
		if(e.keyCode==KeyCode.Alpha1){

			// Keys pick a row and column by adding -1, 0 or +1 times the offsets; key 2 with
			// centerTop 490 and offsetTop 300 gives top 490 - 300 = 190.
			posLeft=centerLeft-offsetLeft;
			posTop=centerTop-offsetTop;
		}
		if(e.keyCode==KeyCode.Alpha2){
			posLeft=centerLeft;
			posTop=centerTop-offsetTop;
		}
		if(e.keyCode==KeyCode.Alpha3){
			posLeft=centerLeft+offsetLeft;
			posTop=centerTop-offsetTop;
		}
		if(e.keyCode==KeyCode.Alpha4){
			posLeft=centerLeft-offsetLeft;
			posTop=centerTop;
		}
		if(e.keyCode==KeyCode.Alpha5){
			posLeft=centerLeft;
			posTop=centerTop;
		}
		if(e.keyCode==KeyCode.Alpha6){
			posLeft=centerLeft+offsetLeft;
			posTop=centerTop;
		}
		if(e.keyCode==KeyCode.Alpha7){
			posLeft=centerLeft-offsetLeft;
			posTop=centerTop+offsetTop;
		}
		if(e.keyCode==KeyCode.Alpha8){
			posLeft=centerLeft;
			posTop=centerTop+offsetTop;
		}
		if(e.keyCode==KeyCode.Alpha9){
			posLeft=centerLeft+offsetLeft;
			posTop=centerTop+offsetTop;
		}
		if(e.keyCode==KeyCode.Alpha0){
			posLeft=-100;
			posTop=-100;
		}
		
	}
		
		GUI.DrawTexture(new Rect(posLeft,posTop,w,h),pointTex);
		
		if(showAll){
			posLeft=centerLeft-offsetLeft;
			posTop=centerTop-offsetTop;
			

			GUI.DrawTexture(new Rect(posLeft,posTop,w,h),pointTex);
			
			posLeft=centerLeft;
			posTop=centerTop-offsetTop;
			GUI.DrawTexture(new Rect(posLeft,posTop,w,h),pointTex);
			
			posLeft=centerLeft+offsetLeft;
			posTop=centerTop-offsetTop;
			GUI.DrawTexture(new Rect(posLeft,posTop,w,h),pointTex);
			
			posLeft=centerLeft-offsetLeft;
			posTop=centerTop;
			GUI.DrawTexture(new Rect(posLeft,posTop,w,h),pointTex);
			
			posLeft=centerLeft;
			posTop=centerTop;
			GUI.DrawTexture(new Rect(posLeft,posTop,w,h),pointTex);
			
			posLeft=centerLeft+offsetLeft;
			posTop=centerTop;
			GUI.DrawTexture(new Rect(posLeft,posTop,w,h),pointTex);
			
			posLeft=centerLeft-offsetLeft;
			posTop=centerTop+offsetTop;
			GUI.DrawTexture(new Rect(posLeft,posTop,w,h),pointTex);
			
			posLeft=centerLeft;
			posTop=centerTop+offsetTop;
			GUI.DrawTexture(new Rect(posLeft,posTop,w,h),pointTex);
			
			posLeft=centerLeft+offsetLeft;
			posTop=centerTop+offsetTop;
			GUI.DrawTexture(new Rect(posLeft,posTop,w,h),pointTex);
		}	
	}
	
}
