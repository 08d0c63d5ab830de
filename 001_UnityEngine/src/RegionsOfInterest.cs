/*
 * Counts dwell on each brain area and suggests a least-visited one. Once the composition engine's
 * connectome is available, Update fills two zeroed use maps: subregions from the "Freesurfer"
 * atlas and regions from "SimplifiedFreesurfer". After that, each frame it sends the gaze
 * pointer's hit to the heatmap sender and adds one to the hovered area's count for every
 * fixationTime seconds of dwell, at the current navigation level. GetNextAreaToVisit draws at
 * random among the lowest counts.
 */
using UnityEngine;
using Yarp;
using System.Collections.Generic;


public class RegionsOfInterest : MonoBehaviour { 

	//REGION NAMES
	public List<string> subRegionNames = new List<string>();
    public List<string> regionNames = new List<string>();

	public int mainRegion = 0;
	public int subRegion = 0;
	public int combinedRegions = 0;


	public Legend legend;
	private CompositionEngine ce; // composition engine

	private float timer = 0;
	private bool initTimer = false;
	private bool init = false;
	public float fixationTime = 3f;

	private string oldNodeTag = "--";
	private string nodeTag = "--";

	public Dictionary<string, int> subRegionsUseMap = new Dictionary<string, int>();
    public Dictionary<string, int> regionsUseMap = new Dictionary<string, int>();

    private Pointer gazePointer;
    private HeatmapSender hs;
	void Start () {
		
		ce = GameObject.Find ("CE").GetComponent<CompositionEngine> ();

        gazePointer = GameObject.Find("ETCalibration").GetComponent("Pointer") as Pointer;
        hs = GameObject.Find("Effectors").GetComponent<HeatmapSender>();


	}

	void Update () {
		if (!init) {
			if (ce.cc != null) {

				atlasType atlas = ce.cc.currentCm.Atlases ["Freesurfer"] as atlasType;

				foreach (nodeGroupType ng in atlas.nodelist.nodegroup) {
					foreach (nodeType n in ng.node) {
						if(!subRegionsUseMap.ContainsKey(ng.regionid)) {
							subRegionsUseMap.Add (ng.regionid, 0);
							subRegionNames.Add(ng.regionid);
						}
					}
				}

                atlas = ce.cc.currentCm.Atlases["SimplifiedFreesurfer"] as atlasType;

                foreach (nodeGroupType ng in atlas.nodelist.nodegroup)
                {
                    foreach (nodeType n in ng.node)
                    {
                        if (!regionsUseMap.ContainsKey(ng.regionid))
                        {
                            regionsUseMap.Add(ng.regionid, 0);
                            regionNames.Add(ng.regionid);
                        }
                    }
                }

                init = true;
			}
		} else {

           
            if (gazePointer.colliderName != string.Empty)
            {
                // The part after the first underscore is sent, so "node_42" gives "42"; a name
                // without an underscore is sent whole.
                string fix = gazePointer.colliderName.Substring(gazePointer.colliderName.IndexOf("_") + 1);
                hs.SendFixation(fix);
            }

            string tag;
            tag = Selection.currentOverRegion;
            // A change of hovered area arms the timer, the next frame zeroes it, and later frames
            // add up time. Hovering nothing leaves it paused, so returning to the same area
            // resumes the count rather than restarting it.
            if (Selection.currentOverRegion != "") {
				if (tag != oldNodeTag) {
					oldNodeTag = tag;
					initTimer = true;
				} else if (initTimer) {
					timer = 0;
					initTimer = false;
				} else {
					timer += Time.deltaTime;
					if (timer > fixationTime && Selection.currentOverRegion != "") {
						try {
                            if (InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.SUBREGION)
                                subRegionsUseMap[Selection.currentOverRegion] = subRegionsUseMap[Selection.currentOverRegion] + 1;
                            if (InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.REGION)
                                regionsUseMap[Selection.currentOverRegion] = regionsUseMap[Selection.currentOverRegion] + 1;

                            // Re-arming makes the next frame zero the timer, so the count rises
                            // once per full fixationTime. A missing key throws into the catch,
                            // which restarts the timer the same way.
                            initTimer = true;
                        } catch (System.Exception) {
							initTimer = true;
						}
					}
				}
			}
		}

	}
	
	public string GetNextAreaToVisit() {
        Dictionary<string,int> minSet = new Dictionary<string, int>();
        // Keys are added whenever their count is at or below the running minimum, and those above
        // the final minimum are dropped later. For example, A=2, B=1, C=1, D=3 adds A, B and C,
        // then keeps only B and C.
        int currentMin = 10000000;

        if (InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.SUBREGION)
        {
            foreach (KeyValuePair<string, int> kv in subRegionsUseMap)
            {
                if (kv.Value <= currentMin)
                {
                    currentMin = kv.Value;
                    minSet.Add(kv.Key, kv.Value);
                }
            }
        }
        else
        {
            foreach (KeyValuePair<string, int> kv in regionsUseMap)
            {
                if (kv.Value <= currentMin)
                {
                    currentMin = kv.Value;
                    minSet.Add(kv.Key, kv.Value);
                }
            }
        }

        List<string> remView = new List<string>();
        foreach(KeyValuePair<string,int> kv  in minSet)
        {
            if (kv.Value > currentMin)
                remView.Add(kv.Key);
        }

        foreach (string re in remView)
            minSet.Remove(re);

        List<string> minNames = new List<string>(minSet.Keys);

        // The map must hold at least one area; with none, Random.Range(0, 0) gives 0 and the index
        // throws.
        int value = Random.Range(0, minNames.Count);

        return minNames[value];       
	}
}
