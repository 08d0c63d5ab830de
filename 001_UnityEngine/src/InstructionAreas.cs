/*
 * Fills a public list with six area labels in Start, so it stays empty for any reader that runs
 * before Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstructionAreas : MonoBehaviour {
    public List<string> areaList = new List<string>();
     void Start() {
        areaList.Add("Frontal Left");
        areaList.Add("Frontal Right");
        areaList.Add("Occipital Left");
        areaList.Add("Occipital Right");
        areaList.Add("Temporal Left");
        areaList.Add("Temporal Right");
    }
}
