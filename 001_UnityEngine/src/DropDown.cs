/*
 * Draws an immediate-mode search field with a suggestion list, and is called anew on every GUI
 * pass. The typed text filters longList case-insensitively. Clicking the field opens the list,
 * clicking outside both the field and the list closes it and restores the placeholder, and
 * choosing an entry returns its text. The text, the open state and the scroll position live in
 * static fields, so every caller shares one field's state, while the chosen index goes back
 * through the caller's ref listEntry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text.RegularExpressions; //Regular Expression

public class DropDown {

	private static Vector2 scrollPos = new Vector2(0, 0);
	private static bool itemSelected = false;	
	private static int listEntry = -1;
	private static string _default = "Search region or circuit";
	/// <summary>
	/// Static, so the typed text lasts across GUI passes and is shared by every call site.
	/// </summary>
	private static string stringToEdit = _default;
	

  public delegate void ListCallBack(); 
  public static bool showList  = false; 

  public static string List(Rect position, ref int listEntry,
                            GUIContent buttonContent,
                            List<string> longList, GUIStyle listStyle,ListCallBack callBack) 
  {
    return List(position, ref listEntry, buttonContent, longList, "button", "box", listStyle, callBack);
  }
		
	public static string List(Rect position, ref int listEntry, 
                            GUIContent buttonContent, 
                            List<string> longList, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle, ListCallBack callBack)
  {

		int fontSize = listStyle.fontSize;
		float width = position.width; 
		float height = position.height; 

		int maxSize = 400;

		Rect buttonRect = new Rect(position.x, position.y, width, height);
		
		stringToEdit = GUI.TextField (buttonRect, stringToEdit);

		List<string> examples = new List<string>();

		if (longList == null) {
			longList = new List<string>();
		}

		// The text is escaped so regex symbols match literally, and (?i) makes the test
		// case-insensitive, so "hip" matches anywhere in "Hippocampus" or "HIP".
		if (stringToEdit != String.Empty && stringToEdit != _default) {
			foreach (string item in longList) {
				// IgNoRe CaSe : (?i)ac
				Match theMatch = Regex.Match (item, "(?i)" + Regex.Escape(stringToEdit));
				if (theMatch.Success) {
					examples.Add (item);
				}
			}
		}

		// Event.current.mousePosition is already in GUI coordinates with the origin at the top
		// left, so it can be compared with position directly; a click on the placeholder clears it
		// for typing.
		if (position.Contains (Event.current.mousePosition) && Input.GetMouseButtonDown (0)) {
			showList = true;
			if (stringToEdit == _default) {
				stringToEdit = String.Empty;
			}
		}
        
       
        // The height is one fontSize per entry, capped at a third of the screen: fontSize 20 with
        // 50 matches on a 900-pixel screen gives min(300, 1000) = 300, plus 10 padding.
        float size = Mathf.Min(Screen.height / 3f, Enumerable.Count(examples) * fontSize);
        Rect listRect = new Rect(position.x, position.y + height, width, size + 10);






		if(showList) {
			// An empty field with no matches shows the whole list.
			if (Enumerable.Count (examples) == 0 && stringToEdit == string.Empty) {
				examples = longList; 	
			}

        string[] list = new string[Enumerable.Count(examples)];

          

        for (int i = 0; i < Enumerable.Count(examples); i++)
           list[i] = (examples[i]).ToString(); 

        Rect listcontainer = new Rect(position.x, position.y + position.height, position.width, Enumerable.Count(examples) * fontSize + 10);

        size = Mathf.Min(Screen.height / 3f, Enumerable.Count(examples) * fontSize);
        listRect = new Rect(position.x, position.y + position.height, position.width, size + 10);

        Rect listInnerRect = new Rect(position.x, position.y + position.height, position.width - 30, Enumerable.Count(examples) * fontSize);
        
        scrollPos = GUI.BeginScrollView(listRect, scrollPos, listInnerRect);


        GUI.Box(listcontainer, string.Empty, boxStyle);

        listEntry = GUI.SelectionGrid(listcontainer, listEntry,list, 1, listStyle);

        GUI.EndScrollView();

        }

		// Input.mousePosition counts y from the bottom, so Screen.height minus y turns it into GUI
		// coordinates before the hit tests.
		if(!listRect.Contains(new Vector2(Input.mousePosition.x, Screen.height- Input.mousePosition.y)))
			if(!position.Contains(new Vector2(Input.mousePosition.x, Screen.height- Input.mousePosition.y)))
					if(Input.GetMouseButtonDown(0)) 
		{
			showList = false;
			stringToEdit = _default;
		}
		
		// The index refers to examples as built on this pass; the caller's listEntry stays set
		// after a selection, so each later call returns that entry again until the caller resets
		// it to -1.
		if (listEntry != -1) {
			showList = false;
			stringToEdit = examples[listEntry].ToString ();
			return examples [listEntry].ToString ();
		}
			
			
			
				
        // An empty string means nothing was chosen on this pass.
        return string.Empty;

    }

	
}
