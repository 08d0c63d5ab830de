/*
 * Draws an immediate-mode dropdown: a text field with a scrollable, single-column selection grid
 * of strings below it. Its state lives in static fields, so every caller shares one field text,
 * one scroll position and one open flag. A click inside the field opens the list and clears the
 * placeholder. A click outside both the field and the list closes it and restores the placeholder.
 * The caller's ref index carries the selection between frames. While that index is not -1, each
 * call closes the list and returns the chosen string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DropDownSwitch
{    
    private static Vector2 scrollPos = new Vector2 (0, 0);
    private static bool itemSelected = false;
    public static bool showList;
    private static int listEntry = -1;
    private static string _default = "Select model";
    private static string stringToEdit = _default;
    public delegate void ListCallBack();
    public static string List (Rect position, ref int listEntry, GUIContent buttonContent, List<string> longList, GUIStyle listStyle, ListCallBack callBack)
    {
        // The string arguments convert to GUIStyle by name, so this overload uses the skin's
        // button and box styles.
        return List (position, ref listEntry, buttonContent, longList, "button", "box", listStyle, callBack);
    }

    public static string List (Rect position, ref int listEntry, GUIContent buttonContent, List<string> longList, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle, ListCallBack callBack)
    {
        int fontSizeOption = listStyle.fontSize;
        float width = position.width;
        float height = position.height;
        int px = 400;
        Rect searchTextField = new Rect(position.x, position.y, width, height);

        stringToEdit = GUI.TextField(searchTextField, stringToEdit);
        var resultList = new List<string>();
        // resultList refers to the same list as longList, so the text typed in the field does not
        // change which items are shown.
        resultList = longList;

        if (position.Contains(Event.current.mousePosition) && Input.GetMouseButtonDown(0))
        {
            showList = true;

            if (stringToEdit == _default)
            {
                stringToEdit = string.Empty;
            }
        }
        // The list height is capped at a third of the screen. For example, 20 items at font size
        // 14 give 280 px, but a 720 px screen caps it at 240; 10 px of padding is added below.
        float listContentHeight = Mathf.Min(Screen.height / 3f, (resultList.Count() * fontSizeOption));
        Rect scrollViewSize = new Rect(position.x, position.y + height, width, listContentHeight + 10);

        if (showList)
        {
            if (resultList.Count() == 0 && stringToEdit == string.Empty)
            {
                resultList = longList;
            }

            string[] resultArray = new string[resultList.Count()];
            for (int i = 0; i < resultList.Count(); i++)
            {
                resultArray[i] = resultList[i].ToString();
            }

            Rect listRect = new Rect(position.x, position.y + position.height, position.width, resultList.Count() * fontSizeOption + 10);

            listContentHeight = Mathf.Min(Screen.height / 3f, (resultList.Count() * fontSizeOption));
            scrollViewSize = new Rect(position.x, position.y + position.height, position.width, listContentHeight + 10);


            // The content is 30 px narrower than the view, leaving room for the vertical
            // scrollbar.
            Rect scrollViewContentSize = new Rect(position.x, position.y + position.height, position.width - 30, resultList.Count() * fontSizeOption);


            scrollPos = GUI.BeginScrollView(scrollViewSize, scrollPos, scrollViewContentSize);

            GUI.Box(listRect, string.Empty, boxStyle);
            listEntry = GUI.SelectionGrid(listRect, listEntry, resultArray, 1, listStyle);

            GUI.EndScrollView();

        }

        // Input.mousePosition has its origin at the bottom left, while GUI rects have it at the
        // top left, so y is flipped before the hit tests.
        if (!(scrollViewSize.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))))
        {
            if (!position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    showList = false;
                    stringToEdit = _default;
                }
            }
        }

        // -1 means nothing is chosen. Any other value indexes resultList and also overwrites the
        // field text.
        if (listEntry != -1)
        {
            showList = false;
            stringToEdit = resultList[listEntry].ToString();
            return (resultList[listEntry].ToString());

        }
        else
        {
            return string.Empty;
        }
    }
}
