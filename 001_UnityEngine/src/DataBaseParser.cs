/*
 * Loads a JSON file of Brodmann-area descriptions once at Start and shows the entry for the
 * legend's selected node as rich text in a Text_Extend component. accessData walks the JSON
 * depth-first and keeps every string value in order, so an area's list position is its number
 * minus one. Update notices a new node or a search change and parses the area number from the
 * node's region label. It then calls UpdateContent and syncs the BrainAreaSelector dropdown.
 * Search terms are coloured and long numbers become links.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;



public class DataBaseParser : MonoBehaviour
{
    private UnityEngine.UI.Text_Extend baInfo;
    private CompositionEngine ce;
    /// <summary>
    /// Section headings exactly as they appear in the stored text, newline included; UpdateContent
    /// bolds and enlarges each one.
    /// </summary>
    string[] titles = new string[] {
            "Visual \n", "Other \n", "Calculation \n", "Language \n",
            "Memory \n", "Motor \n", "Cognition \n", "Emotion \n", "Auditory \n", "Reviewer's note \n", "Associated Functions \n" };

	private int baReference;
	private GameObject slider;
	private string outText;
	private string outTextColored;

	/// <summary>
	/// Set by setSearch and cleanSearch so that Update rebuilds the same area; UpdateContent clears
	/// it.
	/// </summary>
	private bool passCycle = false;

	/* Auxiliar variables to the parser */
	private List<string> search = new List<string>();
	public List<brodmannArea> myBrodmannAreas = new List<brodmannArea>();
    public class brodmannArea
    {
        public int id;
        public string info;

        public brodmannArea(int inId, string inInfo)
        {
            this.id = inId;
            this.info = inInfo;
        }
    }

    private Legend myLegend;

    /// <summary>
    /// Next id for accessData, starting at zero, so each id equals its list index.
    /// </summary>
    int counter = 0;

    void Start()
    {
        GameObject myGUI = GameObject.Find("GUI");
        myLegend = myGUI.GetComponent("Legend") as Legend;
		slider = GameObject.Find ("Scrollbar Vertical");

        GameObject go = GameObject.Find("CE");
        if (go != null)
        {
            ce = go.GetComponent<CompositionEngine>();
        }

        try {
			// The path resolves against the working directory. A read or parse failure is only
			// logged, in place of the success line.
			using (System.IO.StreamReader r = new System.IO.StreamReader ("./Data/offLineVersion/Brodamnn_areas_database"))
			{
				string json = r.ReadToEnd ();
			
				JSONObject j = new JSONObject(json);
				accessData(j);
			}
			Debug.Log("Load Brodmann DB OK");
		}
		catch (System.Exception e)
		{
			Debug.Log(e.Message);			
		}


        baInfo = GetComponent<UnityEngine.UI.Text_Extend>();
        

    }

	public void UpdateContent (int broadmannAreaId)
	{

		// Stored text carries literal backslash-n pairs, which become real line breaks here. Area
		// 1 reads index 0, so the id must lie between 1 and the number of strings loaded.
		string tmp = myBrodmannAreas [broadmannAreaId - 1].info.Replace("\\n", " \n ");

		for (int i = 0; i < titles.Length; i++) {
			tmp = tmp.Replace (titles [i], " \n " + "<b> <size=21>" + titles [i] + "</size> </b>");
		}

		outText = "<b> <size=25>Broadmann area " + broadmannAreaId + "</size> </b> \n \n " + tmp;

        if (search != null) {
			for (int i = 0; i < search.Count; i++) {
				outText = outText.Replace (search [i], "<color=orange>" + search [i] + "</color>");
			}
        }

		// Any number above 1000 is treated as a PubMed ID and wrapped as a link, each occurrence
		// once. Numbers in the size tags (21, 25) stay below that threshold.
		outText = Regex.Replace(outText, @"\d+", match => {
			int val = int.Parse(match.Value);
			if(val > 1000){ //Refernce ?
				return "[url=https://www.ncbi.nlm.nih.gov/pubmed/" + match.Value + "][u]" + match.Value + "[/u][/url]";
			}
			return match.Value;
		});

		slider.GetComponent<UnityEngine.UI.Scrollbar> ().value = 1;
		baInfo.OriginText = outText;
        passCycle = false;
	}
	void Update ()
	{
        // A nodeID of -1 means nothing is selected, and the last text stays on screen.
        if(baReference != myLegend.nodeID || passCycle)
        {
            if(myLegend.nodeID != -1)
            {
                baReference = myLegend.nodeID;
                // "Brodmann area 17" becomes " 17", which int.Parse accepts with its leading
                // space, giving 17.
                int broadmannId = int.Parse(ce.cc.CurrentGV.gm.Nodes[myLegend.nodeID].regionBrodmannAreas.Replace("Brodmann area", string.Empty));
                UpdateContent(broadmannId);

                Object.FindObjectOfType<BrainAreaSelector>().ChangeDropDownValue(ce.cc.CurrentGV.gm.Nodes[myLegend.nodeID].regionBrodmannAreas);
            }
        }
	}

	private void accessData ( JSONObject obj)
	{
		// Only string values add an entry, so numbers, bools and nulls never shift the indices of
		// later areas.
		switch (obj.type) {
		case JSONObject.Type.OBJECT:
			for(int i = 0; i < obj.list.Count; i++){
				string key = obj.keys[i];
    			JSONObject j = obj.list[i];
				accessData(j);
			}
			break;

		case JSONObject.Type.ARRAY:
			foreach (JSONObject j in obj.list) {
				accessData(j);	
			}
			break;

		case JSONObject.Type.STRING:
			myBrodmannAreas.Add (new brodmannArea (counter, obj.str));
			++counter;
			break;

		case JSONObject.Type.NUMBER:
			break;

		case JSONObject.Type.BOOL:
			break;

		case JSONObject.Type.NULL:
			break;

		}
	}

	public void setSearch(string inSearch)
	{
        // A repeated term isn't added twice, but the refresh is still requested.
        if (!search.Contains(inSearch))
            search.Add(inSearch);
        passCycle = true;

    }

    public void cleanSearch()
    {
        search.Clear();
        search = new List<string>();
        passCycle = true;
    }

}
