using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using System.IO;

////////////////////////////// Database access class  //////////////////////////////
public class SpecsDB : MonoBehaviour
{
		//*********************************************************************
		// GUI position and variables
		//*********************************************************************
		static float guiMarginOffset = 0.95f;

		/// <summary>
		/// Evaluated once when the class is first used, so later resizes are not seen. Screen.width
		/// / 4 is integer division; at 1920 wide, onlineW is 456 and onlineX is 1452.
		/// </summary>
		static float onlineX = Screen.width / 4 * 3 + (Screen.width / 4 - Screen.width / 4 * guiMarginOffset) / 2;
		static float onlineY = Screen.height - Screen.height * guiMarginOffset - (Screen.height - Screen.height * guiMarginOffset) / 2;
		static float onlineW = Screen.width / 4 * guiMarginOffset;
		static float onlineH = Screen.height * guiMarginOffset;

		//----------------------------------------------------------------------------
		// General 
		//----------------------------------------------------------------------------

		/// Path and commands to access the database manager script with get methods; read in Start
		/// from the setting dbPath in Config.xml
		private string dbPath;


		/// Dictionary of regions and components parsed from DB
		public Dictionary<string, List<string>> rAndC = new Dictionary<string, List<string>> ();

		/// List of propeties of all regions, name of the regions, html for the db and Wikipedia
		public List<region> regionInfo = new List<region> ();

		/// <summary>
		/// Stays false when the server answers "0 results"; set even if some rows failed to load.
		/// </summary>
		public bool regionsLoaded = false; //flag indicating that new data from DB has been loaded into the dictionary rAndC



		//----------------------------------------------------------------------------
		// private variables
		private GUIStyle myStyle = new GUIStyle ();
		private string dbResponse;

		private Messenger msn;
		private GameObject gui;
		private Legend lnd;
		private bool gotMsn = false;

		//----------------- GUI Screen Messages
		/// position and size of screen messages
		private Rect msgePosition;

		//*********************************************************************
		// Monobehaviours
		//*********************************************************************

		void Start ()
		{
		
				// Overwritten every frame in Update by the Legend position.
				msgePosition = new Rect (onlineX + 3200, onlineY + 230, 300, 300);
		
				if (!ConfigurationManager.loaded) ConfigurationManager.Load();
				dbPath = ConfigurationManager.currentConfig.getSetting ("dbPath");

				//load db data at the start of the program
				StartCoroutine (loadAnotations ());
				// Both requests run at once and either may finish first.
				StartCoroutine (loadRegionsAndCircuits ());

				gui = GameObject.Find ("GUI");
				lnd = gui.GetComponent ("Legend") as Legend;

		}

		
		void Update ()
		{
	
				// Style and position are copied from Legend every frame, so lnd must have been
				// found in Start.
				myStyle = lnd.myStyleAddNote;
				msgePosition = lnd.youHaveToSelect_pos;

				//get the messenger instance only once
				if (!gotMsn) {
						// Messenger may not exist yet. A failed lookup makes dummy() throw, the
						// error is swallowed, and the lookup is retried next frame.
						try {
								msn = GameObject.Find ("GUI").GetComponent<Messenger> ();
								msn.dummy ();
								gotMsn = true;
						} catch {
			
						}
		
				}

		}

		////////////////////////////////////////////////////////
		
		/// Insert annotation to the database.
		
		////////////////////////////////////////////////////////
		public void insertAnnotation (string body, List<int> nodes, string userName, string date)
		{
				// Node ids are joined unescaped, so [3, 7, 12] gives "3,7,12" and an empty list
				// sends an empty nodes value. Body, user and date are escaped. The request is not
				// awaited and its reply is only logged.
				string action = "insertNote";
				string comma;
				string nodesStr = string.Empty;
				for (int i = 0; i < nodes.Count; i++) {
						if (i == 0) {
								comma = string.Empty;
						} else {
								comma = ",";
						}
						nodesStr += comma + nodes [i];
				}

				//prepare body text for spaces
				body = UnityEngine.WWW.EscapeURL (body);
	
				//prepare user name for spaces
				userName = UnityEngine.WWW.EscapeURL (userName);

				string insertUrl = dbPath + "body=" + body + "&nodes=" + nodesStr + "&user=" + userName + "&date=" + UnityEngine.WWW.EscapeURL (date) + "&action=" + action;
				StartCoroutine (getUrl (insertUrl));
		}

		////////////////////////////////////////////////////////
		
		/// Edit annotation to the database.
		
		////////////////////////////////////////////////////////
		public void editAnnotation (Annotation note)
		{
				// Sends id, body and nodes only; user and date are not sent on edit.
				string action = "editNote";
				
				int noteId = note.id;
				
				//prepare body text for spaces
				string noteBody = UnityEngine.WWW.EscapeURL (note.body);
				
				
				//Building nodes as a comma separeted to put int he DB as string
				string comma;
				string nodesStr = string.Empty;
	
				for (int i = 0; i < note.nodes.Count; i++) {
						if (i == 0) {
								comma = string.Empty;
						} else {
								comma = ",";
						}
						nodesStr += comma + note.nodes [i];
				}
		
				string noteUrl = dbPath + "id=" + noteId + "&body=" + noteBody + "&nodes=" + nodesStr + "&action=" + action;
				Debug.Log (noteUrl);
				
				StartCoroutine (getUrl (noteUrl));
		}

		////////////////////////////////////////////////////////
		
		/// Delete annotation from the database.
		
		////////////////////////////////////////////////////////
		public void deleteAnnotation (Annotation note)
		{

				// The note is identified by id alone.
				string action = "deleteNote";
	
				int noteId = note.id;

				string noteUrl = dbPath + "id=" + noteId + "&action=" + action;
				Debug.Log (noteUrl);
	
				StartCoroutine (getUrl (noteUrl));
		}


		////////////////////////////////////////////////////////
		
		/// Load annotations from database.
		
		////////////////////////////////////////////////////////
		public IEnumerator loadAnotations ()
		{

	
				string action = "getNotes";
	
				string url = dbPath + "&action=" + action; //giving parameters
										
				string rows = string.Empty;
	
				Debug.Log ("url: " + url);
	
				WWW www = new WWW (url);
				yield return www;
	
				rows = www.text;
	
				// The server marks an empty table with exactly "0 results". Otherwise rows are
				// split on "#@#" and fields on "#;#".
				if (rows != "0 results") {

						string[] rowsSplit = System.Text.RegularExpressions.Regex.Split (rows, "#@#");
			
						foreach (string rowString in rowsSplit) {
								if (rowString != string.Empty) {
										string[] rowData = System.Text.RegularExpressions.Regex.Split (rowString, "#;#");
					
										// Fields are 0 id, 1 body, 2 comma-separated nodes, and 3
										// and 4 passed on to Annotation. A row with fewer than
										// five fields throws and ends the coroutine.
										string[] nodesString = System.Text.RegularExpressions.Regex.Split (rowData [2], ",");
					
										List<int> nodesPar = new List<int> ();
					
										int tmpId;
										// TryParse leaves 0 on failure, so an unreadable id or
										// node becomes 0.
										int.TryParse (rowData [0], out tmpId);
					
										int tmpNodeNumber;
					
										foreach (string transi in nodesString) {
							
												int.TryParse (transi, out tmpNodeNumber);
												nodesPar.Add (tmpNodeNumber);
										}
					
										//create new instance of annotation with parameters
										Annotation tmp = new Annotation (tmpId, rowData [1], nodesPar, rowData [4], rowData [3], false);
								
								}
						}
						
				} else {
						Debug.Log ("No notes in database to be loaded");
				}
	
	

		}

		////////////////////////////////////////////////////////
		
		/// Load circuits structures and region data embedded in HTML from database.
		
		////////////////////////////////////////////////////////
		public IEnumerator loadRegionsAndCircuits ()
		{
				//lod GUI data for debuggin
				gui = GameObject.Find ("GUI");
				lnd = gui.GetComponent ("Legend") as Legend;

				string action = "getRegions";
	
				string url = dbPath + "&action=" + action; //giving parameters
	
				string rows = string.Empty;
	
				WWW www = new WWW (url);
				yield return www;
	
				rows = www.text;
	
				if (rows != "0 results") {
						string[] rowsSplit = System.Text.RegularExpressions.Regex.Split (rows, "#@#");

						string placeHolder = string.Empty;
			
						foreach (string rowString in rowsSplit) {

								if (rowString != string.Empty) {
										string[] rowData = System.Text.RegularExpressions.Regex.Split (rowString, "#;#");
						
										// Fields are 0 name, 1 comma-separated components, 2 specs
										// markup and 3 Wikipedia HTML; a row with fewer than four
										// fields throws.
										string regionName = rowData [0];
						
										List<string> components = new List<string> (System.Text.RegularExpressions.Regex.Split (rowData [1], ","));
						
										string hml_dbSpecs = rowData [2];
										string html_Wiki = rowData [3];

										//---------------------------------------------------
										//Replacing the text for special styles in DB specs and Talairach text
				
										//block style
										placeHolder = "(====(.*?)====)";
										hml_dbSpecs = textStyle (hml_dbSpecs, placeHolder, true, false);

										//subtitle section in bold and italic, it incorporates font size
										placeHolder = "(===(.*?)===)";
										// "===" gives bold italic at size 16 and "==" gives bold
										// at size 20; "====" gets no size.
										hml_dbSpecs = textStyle (hml_dbSpecs, placeHolder, true, true, 16);
				
										//section in bold font
										placeHolder = "(==(.*?)==)";
										hml_dbSpecs = textStyle (hml_dbSpecs, placeHolder, true, false, 20);
				
										//bold + italic
										placeHolder = "('''''(.*?)''''')";
										hml_dbSpecs = textStyle (hml_dbSpecs, placeHolder, true, true);
				
										//bold
										placeHolder = "('''(.*?)''')";
										hml_dbSpecs = textStyle (hml_dbSpecs, placeHolder, true, false);
				
										//italic
										placeHolder = "(''(.*?)'')";
										hml_dbSpecs = textStyle (hml_dbSpecs, placeHolder, false, true);

										//---------------------------------------------------
										//save loaded information
										
										//feed dictionary component lists
										try {
												// Add throws on a duplicate name before regionInfo
												// is touched, so a duplicate row adds nothing to
												// either collection.
												rAndC.Add (regionName, components);
											
												//feed DB specs and Wiki info
												region tmpRegionInfo = new region (regionName, hml_dbSpecs + "\n" + html_Wiki);
												regionInfo.Add (tmpRegionInfo);
												
												
										} catch {
												Debug.Log ("Lista de regiones no cargo bien");

										}
						
								}
								
						}
						
						regionsLoaded = true;

				} else {
						Debug.Log ("No regions in database to be loaded");
				}
			
	
		}

		/// <summary>
		/// Writes one line per region: name, specs, components. Every region needs an entry in
		/// _randc with at least one component, or the lookup throws. The file, relative to the
		/// working directory, is overwritten.
		/// </summary>
		private void saveInfoinCSV (List<region> regionInfo, Dictionary<string, List<string>> _randc)
		{
				string filePath = "./Data/offLineVersion/csv_DB.csv";

				string delimiter = ",";
				StringBuilder sb = new StringBuilder ();


				foreach (region _region in regionInfo) {

						string name = prepString (_region.Name);

						string circuits = prepString (_region.SpecsData);

						List<string> compList = _randc [_region.Name];
						string comps = compList [0];
						for (int i = 1; i < compList.Count; i++) {
								comps += "," + compList [i];
						}
						comps = prepString (comps);

						string[] tempArr = new string[] {name, circuits, comps};

						sb.AppendLine (string.Join (delimiter, tempArr));

				}
	
				File.WriteAllText (filePath, sb.ToString ());

				Debug.Log ("DB csv saved");
		}


		////////////////////////////////////////////////////////
		
		/// Prepare text for csv_export.
		
		////////////////////////////////////////////////////////
		private string prepString (string original)
		{


				// Commas and newlines become fixed markers so each record stays on one line and
				// commas only separate columns. Reading back must reverse the same markers.
				string replace = original;
				replace = replace.Replace (",", "%&/");
				replace = replace.Replace ("\n", "·$%");
				return replace;
		
		}




		//*********************************************************************
		// Data Inserstion To DB Methods
		//*********************************************************************


		////////////////////////////////////////////////////////
		
		/// Method for inserting editable region data into DB.
		
		////////////////////////////////////////////////////////
		public void insertRegion (string name, List<string> components)
		{
				// Components are joined before escaping, so their commas are sent encoded, unlike
				// the node lists of notes.
				string action = "insertRegion";
		
				string comma;
				string componentsString = string.Empty;
				for (int i = 0; i < components.Count; i++) {
						if (i == 0) {
								comma = string.Empty;
						} else {
								comma = ",";
						}
						componentsString += comma + components [i];
				}
		
				//prepare user name for spaces
				name = UnityEngine.WWW.EscapeURL (name);
				componentsString = UnityEngine.WWW.EscapeURL (componentsString);
		
		
				string url = dbPath + "region=" + name + "&components=" + componentsString + "&action=" + action;
				StartCoroutine (getUrl (url));
		

		
		}

		////////////////////////////////////////////////////////
		
		/// Method for inserting editable region data into DB.
		
		////////////////////////////////////////////////////////
		public void insertRegion (string name, List<string> components, string infoWikipedia, string infoDBspecs)
		{
				// Same as the two-argument overload plus both description texts, each escaped.
				string action = "insertRegion";
		
				string comma;
				string componentsString = string.Empty;
				for (int i = 0; i < components.Count; i++) {
						if (i == 0) {
								comma = string.Empty;
						} else {
								comma = ",";
						}
						componentsString += comma + components [i];
				}
		
				name = UnityEngine.WWW.EscapeURL (name); 
				componentsString = UnityEngine.WWW.EscapeURL (componentsString);
				
				infoWikipedia = UnityEngine.WWW.EscapeURL (infoWikipedia);
		
				infoDBspecs = UnityEngine.WWW.EscapeURL (infoDBspecs);
		
				string url = dbPath + "region=" + name + "&components=" + componentsString + "&infoWikipedia=" + infoWikipedia + "&infoDBspecs=" + infoDBspecs + "&action=" + action;
				StartCoroutine (getUrl (url));
		

		
		}

		////////////////////////////////////////////////////////
		
		/// Method for inserting new custom Brodmann Area data into DB.
		
		////////////////////////////////////////////////////////
		public void insertBrodmannArea (string name, List<int> nodes)
		{
				// The name goes in BAname here but in region for updateBrodmannAreaNodes; node ids
				// are sent unescaped.
				string action = "insertBA";
		
				string comma;
				string nodesString = string.Empty;
				for (int i = 0; i < nodes.Count; i++) {
						if (i == 0) {
								comma = string.Empty;
						} else {
								comma = ",";
						}
						nodesString += comma + nodes [i];
				}
		
				//prepare user name for spaces
				name = UnityEngine.WWW.EscapeURL (name);
		
		
		
				string url = dbPath + "BAname=" + name + "&components=" + nodesString + "&action=" + action;
				StartCoroutine (getUrl (url));
		
		}

		////////////////////////////////////////////////////////
		
		/// Method for updating BA components in DB.
		
		///////////////////////////////////////////////////////
		public void updateBrodmannAreaNodes (string name, List<int> nodes)
		{
				string action = "updateBAnodes";
		
				string comma;
				string nodesString = string.Empty;
				for (int i = 0; i < nodes.Count; i++) {
						if (i == 0) {
								comma = string.Empty;
						} else {
								comma = ",";
						}
						nodesString += comma + nodes [i];
				}
		
				//prepare user name for spaces
				name = UnityEngine.WWW.EscapeURL (name);
		
		
				string url = dbPath + "region=" + name + "&components=" + nodesString + "&action=" + action;
				StartCoroutine (getUrl (url));

		}

		////////////////////////////////////////////////////////
		
		/// Method for updating BA region label to delete the last space, executed when name is completed.
		
		///////////////////////////////////////////////////////
		public void removeBANameLastSpace (string _region)
		{
				// Only the escaped name is sent; nothing is trimmed on this side.
				string action = "cleanName";				
		
				//prepare user name for spaces
				_region = UnityEngine.WWW.EscapeURL (_region);
		
		
				string url = dbPath + "region=" + _region + "&action=" + action;
				StartCoroutine (getUrl (url));
		
		}

		////////////////////////////////////////////////////////
		
		/// Method for updating BA region data in DB.
		
		////////////////////////////////////////////////////////
		public void updateDataBA (string region, string infoDBspecs)
		{
				string action = "updateDataBA";
				
				//prepare user name for spaces
				region = UnityEngine.WWW.EscapeURL (region);

		
				// Single quotes become double quotes before escaping, since an escaped quote would
				// no longer match.
				infoDBspecs = infoDBspecs.Replace ("'", "\"");

				infoDBspecs = UnityEngine.WWW.EscapeURL (infoDBspecs);
		
		
				string url = dbPath + "region=" + region + "&infoDBspecs=" + infoDBspecs + "&action=" + action;
				StartCoroutine (getUrl (url));
				
		}

		////////////////////////////////////////////////////////
		
		/// Method for updating Talairach region data in DB.
		
		////////////////////////////////////////////////////////
		public void updateDataTalairach (string region, string infoWikipedia)
		{
				string action = "updateDataTalairach";
				
				//prepare user name for spaces
				region = UnityEngine.WWW.EscapeURL (region);

				// Same quote replacement as in updateDataBA.
				infoWikipedia = infoWikipedia.Replace ("'", "\"");
				
				infoWikipedia = UnityEngine.WWW.EscapeURL (infoWikipedia);
		
		
				string url = dbPath + "region=" + region + "&infoWikipedia=" + infoWikipedia + "&action=" + action;
				StartCoroutine (getUrl (url));
				
		}

		
		/// <summary>
		/// Drops every single quote and newline, which also removes the '' and ''' markers
		/// textStyle looks for.
		/// </summary>
		private string prepareWikiText (string textOld)
		{
				string newText = textOld;
				newText = newText.Replace ("'", string.Empty);
				newText = newText.Replace ("\n", string.Empty);

				return newText;
		}
		
		/// <summary>
		/// Calls share dbResponse, which ends up holding whichever reply completed last.
		/// </summary>
		private IEnumerator getUrl (string url)
		{ //it returns any string but the responses should be checked in the isolated method not here 
				Debug.Log (url);
				WWW www = new WWW (url);
				yield return www;
				dbResponse = www.text;
				Debug.Log (dbResponse);
		}

		/// <summary>
		/// Wraps each match's inner text with italic outermost, then bold, then size. With bold and
		/// size 20, "==Intro==" gives "&lt;b&gt;&lt;size=20&gt;Intro&lt;/size&gt;&lt;/b&gt;".
		/// </summary>
		private string textStyle (string text, string pattern, bool bold, bool italic, int size)
		{
				string replaceAlt = "<size=" + size + ">";
				string replacePst = "</size>";
								
			
				if (bold) {
						replaceAlt = "<b>" + replaceAlt;
						replacePst += "</b>";
				}
				if (italic) {
						replaceAlt = "<i>" + replaceAlt;
						replacePst += "</i>";
				}
				MatchCollection mc = Regex.Matches (text, pattern);
				
				
				foreach (Match match in mc) {
						string x = match.Groups [2].Value;
						
						string rplac = replaceAlt + x + replacePst;
				
						// Replace swaps every copy of the matched text at once, so later identical
						// matches find nothing left to replace.
						text = text.Replace (match.Groups [1].Value, rplac);
				}
				
				return text;
		}

		/// <summary>
		/// Same without a size tag; with both flags false the markers are simply stripped.
		/// </summary>
		private string textStyle (string text, string pattern, bool bold, bool italic)
		{
				string replaceAlt = "";
				string replacePst = "";
			
				if (bold) {
						replaceAlt = "<b>" + replaceAlt;
						replacePst += "</b>";
				}
				if (italic) {
						replaceAlt = "<i>" + replaceAlt;
						replacePst += "</i>";
				}

				MatchCollection mc = Regex.Matches (text, pattern);

	
	
				foreach (Match match in mc) {
						string x = match.Groups [2].Value;
		
						string rplac = replaceAlt + x + replacePst;
		
						text = text.Replace (match.Groups [1].Value, rplac);
				}
				return text;
		}

}
