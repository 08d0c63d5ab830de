/*
 * Tracks a fixed set of up to 72 floor tiles through a static table filled by each tile's Start at
 * its own ID, so static helpers can reach any tile by index. Each frame, Update resets the tile's
 * colours to the defaults, and LateUpdate then paints the VR colour onto the renderer. A colour
 * set with setColor therefore shows only if it is set after this tile's Update and before its
 * LateUpdate. Occupancy comes from the physics callback OnTriggerStay through the private stay
 * flag, which Update turns into the public occupied value.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileProperties : MonoBehaviour
{
    public static GameObject[] XimFloor;
    public int XIM_tile_ID;

    public ximTileColor tileColor;

    public bool occupied = false;
    private bool stay = false;

    public static List<TileProperties> ActiveTileList = new List<TileProperties>();
    // Use this for initialization
    void Start () {
        if(XimFloor == null)
        {
            // The table is created by whichever tile starts first, and every later tile reuses it,
            // so XIM_tile_ID must lie in 0..71.
            XimFloor = new GameObject[72];
        }

        XimFloor[XIM_tile_ID] = this.gameObject;
        tileColor = new ximTileColor();
    }

    // Update is called once per frame
    void Update () {
        // Colours last for one frame only, so whoever sets them has to set them again every frame.
        tileColor.resetColor();

        // OnTriggerStay runs in the physics step before Update, so occupied is true only in frames
        // where a contact was reported since the last Update; clearing stay makes it lapse once
        // contact stops.
        if (stay)
        {
            occupied = true;
            stay = false;

            
        }
        else
        {
            occupied = false;
        }

    }

    void LateUpdate () {
        this.GetComponent<Renderer>().material.color = tileColor.vrColor;
    }

    public void setColor(Color _vrColor, Color _realColor)
    {
        tileColor.vrColor = _vrColor;
        tileColor.realColor = _realColor;
    }

    public string getRealColorAsString()
    {
        // For the default black this gives "0 0 0 ", with a space after each channel, the last one
        // included.
        return ""+tileColor.realColor.r + " " + tileColor.realColor.g + " " + tileColor.realColor.b + " ";
    }

    public static void setColorByIndex(int index, Color _vrColor, Color _realColor)
    {        
        // The index is the tile ID given at registration, not a position in ActiveTileList.
        TileProperties tile = XimFloor[index].GetComponent("TileProperties") as TileProperties;
        tile.setColor(_vrColor, _realColor);
    }

    public static List<int> getOccupiedTileList()
    {
        List<int> ls = new List<int>();

        // Walks every slot of the 72-entry table, so the IDs come back in ascending order.
        foreach (GameObject go in TileProperties.XimFloor)
        {
            TileProperties t = go.GetComponent("TileProperties") as TileProperties;

            if (t.occupied)
            {
                ls.Add(t.XIM_tile_ID);
            }
        }

        return ls;
    }
    
    public void activateCollider()
    {
        // Each part is added only if it is missing, so calling this again adds nothing more; the
        // trigger sphere is what makes OnTriggerStay fire.
        if (this.gameObject.GetComponent<Rigidbody>() == null)
        {
            Rigidbody r = this.gameObject.AddComponent<Rigidbody>();
            r.useGravity = false;
        }
        if (this.gameObject.GetComponent<SphereCollider>() == null)
        {
            this.gameObject.AddComponent<SphereCollider>();
            SphereCollider sc = this.gameObject.GetComponent<SphereCollider>();
            sc.isTrigger = true;
        }
    }

   

    public void OnTriggerStay()
    {
        stay = true;
    }

    public static TileProperties GetTileByIndex(int index)
    {
        TileProperties tp = null;
        // Any failure, such as an index outside 0..71 or a slot with no tile yet, is swallowed,
        // and the result is null.
        try
        {
            tp = XimFloor[index].GetComponent("TileProperties") as TileProperties;
        }
        catch
        {
        }

        return tp;
    }


    public class ximTileColor
    {
        public static Color defaultVrColor   = Color.gray;
        public static Color defaultRColor    = Color.black;
                                                                     
        public Color vrColor;
        public Color realColor;
                                                                     
        public ximTileColor()
        {
            resetColor();
        }
                                                                     
        public void resetColor()
        {
            vrColor = defaultVrColor;
            realColor = defaultRColor;
        }
    }
                                                                     
     
}
