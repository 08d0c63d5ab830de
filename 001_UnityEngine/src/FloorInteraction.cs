using UnityEngine;

/// <summary>
/// Colours the floor tiles and uses occupancy of two tiles to switch between keyboard and
/// body-tracking modes.
/// </summary>
public class FloorInteraction : MonoBehaviour
{
	int centerTile = 35;
	int exitModeTile = 59;

	// Use this for initialization
	void Start ()
    {		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Tile 35 is the center tile of one user and tile 59 is in the middle of the other. It is here to determine which mode has been activated.
        foreach (GameObject go in TileProperties.XimFloor) {
			TileProperties tp = go.GetComponent ("TileProperties") as TileProperties;
			if(tp.XIM_tile_ID == centerTile){
				if(HCI_Hub.Instance.hciMode == HCI_Hub.HCI_MODES.STANDALONE){
					tp.setColor(Color.blue, Color.blue);
					if(tp.occupied){
						HCI_Hub.Instance.SetKinect();
					}					
				}
				
				if(HCI_Hub.Instance.hciMode == HCI_Hub.HCI_MODES.SSI_KINECT_POINTING)
				{
					Color tmp = new Color(0,0,0.4f);
					if(tp.occupied){
						tmp = new Color(0,0,0.8f);
					}
					tp.setColor(tmp, tmp);
				}
			}
			else if(tp.XIM_tile_ID == exitModeTile){
				if(HCI_Hub.Instance.hciMode == HCI_Hub.HCI_MODES.SSI_KINECT_POINTING){
					if(tp.occupied){
						HCI_Hub.Instance.SetKeyboard();
					}
					else{
						Color tmp = new Color(0.3f,0,0);
						tp.setColor( tmp, tmp);
					}
				}
			}
			else{
				if(HCI_Hub.Instance.hciMode == HCI_Hub.HCI_MODES.SSI_KINECT_POINTING){
					// These listed tiles are lit green in body-tracking mode, brighter when
					// occupied; all other tiles turn dim blue.
					if(tp.XIM_tile_ID == 34 || tp.XIM_tile_ID == 36 || tp.XIM_tile_ID == 29 || tp.XIM_tile_ID == 28 || tp.XIM_tile_ID == 44 || tp.XIM_tile_ID == 45 || tp.XIM_tile_ID == 19 || tp.XIM_tile_ID == 51){
						if(tp.occupied){
							Color tmp = new Color(0,0.6f,0);
							tp.setColor(tmp, tmp);
						}
						else{
							Color tmp = new Color(0,0.3f,0);
							tp.setColor(tmp, tmp);
						}
					}
					else{
						Color tmp = new Color(0,0,0.3f);
						tp.setColor(tmp, tmp);
					}
				}
			}
		}
	}
}
