/*
 * Draws a searchable dropdown with immediate-mode GUI and must be called on every OnGUI pass. Its
 * text field filters the given list case-insensitively. The filtered items, or the whole list when
 * nothing matches, appear below the field as a one-column selection grid in a scroll view, and a
 * click outside both closes it. All state lives in static fields, so every caller of this class
 * shares one dropdown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
public class Popup {
	public delegate void ListCallBack();

	private static int popupListHash = 	"PopupList".GetHashCode();
	private static Vector2 scrollPos = new Vector2(0,0);
	private static bool showList = false;
    private static bool itemSelected = false; 
	private static int listEntry = -1;
	private static string _default = "Search region or circuit"; 
	private static string stringToEdit = _default;
	private static List<string> shownList = new List<string>();
	
	public static string List(Rect position,ref int listEntry,GUIContent buttonContent, List<string> longList, GUIStyle listStyle, ListCallBack callBack)
	{
		// The strings "button" and "box" become GUIStyles by name through the current skin.
		return List(position,ref listEntry, buttonContent, longList,"button", "box", listStyle, callBack);
	}
	
	public static string List(Rect position, ref int listEntry, GUIContent buttonContent, List<string> longList, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle,  ListCallBack callBack)
	{
		int height = listStyle.fontSize;
		float width = position.width;
		float prevPosHeight = position.height;
		int displayHeight = 400;
		Rect previousPosition = new Rect(position.x,position.y,width,prevPosHeight);
		
		stringToEdit = GUI.TextField(previousPosition, stringToEdit);

		List<string> shortList = new List<string>(); 
		
		if (longList == null)
		{longList = new List<string>();}
		if (stringToEdit != "" && stringToEdit != _default) {
	
			foreach (string str in longList)
			{
				// Regex.Escape makes the typed text literal, so "cing" matches "Caudal Anterior
				// Cingulate" and a typed "." matches only a dot.
				Match m = Regex.Match(str, "(?i)" + Regex.Escape(stringToEdit));
				if (m.Success) {
					shortList.Add(str);
				}
                // Until a choice is made, any filter text opens the list, but only when longList
                // has items. After a choice, itemSelected stays true, and only a click in the
                // field opens the list.
                if (!itemSelected)
                {
                    showList = true;
                }

            }
			
		}

		if (position.Contains(Event.current.mousePosition)) {
			if (Input.GetMouseButtonDown(0)) {
				showList = true;
			}
			if (stringToEdit == _default) {
				stringToEdit = "";
			}
		}


		
		Rect listRect = new Rect(position.x, position.y + prevPosHeight, width, shortList.Count() * height +10);


        if (showList)
        { 
                    if(shortList.Count()==0)
                        {shortList = longList;}
                    shownList = shortList;
            string[] sArray = new string[shortList.Count()];                
                for(int i=0;i<shortList.Count();i++){
                        sArray[i] =shortList[i].ToString(); 
                    }                
            
                listRect  = new Rect(position.x, position.y + prevPosHeight, width, shortList.Count() *height + 10);
                              
                // The view is capped at a third of the screen. With fontSize 20 and 50 items the
                // rows need 1000 pixels, but a 1080-high screen shows 360 plus 10 and scrolls the
                // rest.
                float viewHeight = Mathf.Min(Screen.height / 3f, shortList.Count() * height);
                Rect scrollViewRect = new Rect(position.x,position.y+prevPosHeight,width,viewHeight+10);
                Rect totalRect = new Rect(position.x,position.y+prevPosHeight, width-30,shortList.Count()*height);
                
                    scrollPos =  GUI.BeginScrollView(scrollViewRect,scrollPos,totalRect);
                        
                    GUI.Box(listRect,"", boxStyle);
                    listEntry = GUI.SelectionGrid(listRect, listEntry, sArray, 1, listStyle);
                    GUI.EndScrollView();    
            
        }

		// Input.mousePosition counts y from the bottom, so it is flipped to GUI coordinates. While
		// the list is closed, listRect still spans the filtered rows.
		if (!listRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
		{
			if (!position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y )))
			{
				if (Input.GetMouseButtonDown(0))
				{
					showList = false;
					stringToEdit =_default;
				}

			}
		}

		// listEntry indexes the list as last shown, kept in shownList, so later calls with the list
		// closed return the same choice. The caller resets listEntry to -1 to stop receiving it.
		if (listEntry!= -1)	{
            showList = false;
            itemSelected = true;
            stringToEdit = shownList[listEntry].ToString();
            return shownList[listEntry].ToString();
            
		}
    

	    return "";
	
	}
	
}
