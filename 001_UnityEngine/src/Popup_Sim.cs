/*
 * Provides a second searchable dropdown, for picking a simulation. It draws and filters the same
 * way as Popup but keeps its own static state and placeholder, so the two can be on screen without
 * disturbing each other. Each OnGUI call draws the text field, filters the list by the typed text,
 * shows the matches in a scrollable one-column grid and closes on a click elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

public class Popup_Sim {
    public delegate void ListCallBack();

    private static int popupListHash = "PopupList".GetHashCode();
    private static Vector2 scrollPos = new Vector2(0, 0);
    private static bool showList = false;
    private static bool itemSelected = false;
	private static int listEntry = -1;
    /// <summary>
    /// Shown while the field is idle. Clicking into the field clears it, and the filter ignores it,
    /// so the placeholder never narrows the list.
    /// </summary>
    private static string _default = "Select simulation";
	private static string stringToEdit = _default;
    private static List<string> shownList = new List<string>();


    public static string List(Rect position, ref int listEntry, GUIContent buttonContent, List<string> longList, GUIStyle listStyle, ListCallBack callBack)
    {
        return List(position, ref listEntry, buttonContent, longList, "button", "box", listStyle, callBack);
    }

    public static string List(Rect position, ref int listEntry, GUIContent buttonContent, List<string> longList, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle, ListCallBack callBack)
    {
        int height = listStyle.fontSize;
        float width = position.width;
        float prevPosHeight = position.height;
        int displayHeight = 400;
        Rect previousPosition = new Rect(position.x, position.y, width, prevPosHeight);

        stringToEdit = GUI.TextField(previousPosition, stringToEdit);

        List<string> shortList = new List<string>();

        if (longList == null)
        { longList = new List<string>(); }
        // Empty or placeholder text skips filtering and leaves shortList empty, which makes the
        // open list show every item.
        if (stringToEdit != "" && stringToEdit != _default)
        {

            foreach (string str in longList)
            {
                Match m = Regex.Match(str, "(?i)" + Regex.Escape(stringToEdit));
                if (m.Success)
                {
                    shortList.Add(str);
                }
                if (!itemSelected)
                {
                    showList = true;
                }

            }

        }

        // Event.current.mousePosition is already in GUI coordinates, unlike Input.mousePosition
        // below.
        if (position.Contains(Event.current.mousePosition))
        {
            if (Input.GetMouseButtonDown(0))
            {
                showList = true;
            }
            if (stringToEdit == _default)
            {
                stringToEdit = "";
            }
        }



        // When the list is closed, this value is what the outside-click test uses; it is sized
        // from the filtered count.
        Rect listRect = new Rect(position.x, position.y + prevPosHeight, width, shortList.Count() * height + 10);


        if (showList)
        {
            // From here shortList may be the caller's own list, so shownList can refer to it; the
            // returned name is read from shownList.
            if (shortList.Count() == 0)
            { shortList = longList; }
            shownList = shortList;

            string[] sArray = new string[shortList.Count()];
            for (int i = 0; i < shortList.Count(); i++)
            {
                sArray[i] = shortList[i].ToString();
            }

            listRect = new Rect(position.x, position.y + prevPosHeight, width, shortList.Count() * height + 10);

            float viewHeight = Mathf.Min(Screen.height / 3f, shortList.Count() * height);
            Rect scrollViewRect = new Rect(position.x, position.y + prevPosHeight, width, viewHeight + 10);
            Rect totalRect = new Rect(position.x, position.y + prevPosHeight, width - 30, shortList.Count() * height);

            scrollPos = GUI.BeginScrollView(scrollViewRect, scrollPos, totalRect);

            GUI.Box(listRect, "", boxStyle);
            // SelectionGrid returns the clicked row index, or the incoming listEntry when nothing
            // is clicked, so a choice persists across frames.
            listEntry = GUI.SelectionGrid(listRect, listEntry, sArray, 1, listStyle);
            GUI.EndScrollView();

        }

        if (!listRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
        {
            if (!position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            {
                // A click outside both the field and the list rectangle closes the list and
                // restores the placeholder.
                if (Input.GetMouseButtonDown(0))
                {
                    showList = false;
                    stringToEdit = _default;
                }

            }
        }

        // Returns the chosen name, from the list as last shown, on every call while listEntry is
        // not -1; otherwise it returns the empty string.
        if (listEntry != -1)
        {
            showList = false;
            itemSelected = true;
            stringToEdit = shownList[listEntry].ToString();
            return shownList[listEntry].ToString();

        }


        return "";
        

    }
}
