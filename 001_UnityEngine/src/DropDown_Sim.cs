/*
 * Draws a selection field with a filterable list each GUI pass. It works like the search
 * drop-down, but with its own static state and placeholder. The typed text filters longList
 * case-insensitively, and a click inside the field replaces the matches with the whole list for
 * that pass. A click outside both the field and the list closes it and puts the placeholder back.
 * A chosen index in the caller's listEntry closes the list and returns that entry's text. When
 * nothing is chosen, the method returns an empty string.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text.RegularExpressions; //Regular Expression

public class DropDown_Sim
{
    private static Vector2 scrollPos = new Vector2(0, 0);
    private static bool itemSelected = false;
    private static int listEntry = -1;
    private static string _default = "Select simulation";
    private static string stringToEdit = _default;


    public delegate void ListCallBack();
    public static bool showList = false;

    public static string List(Rect position, ref int listEntry,
                              GUIContent buttonContent,
                              List<string> longList, GUIStyle listStyle, ListCallBack callBack)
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

        stringToEdit = GUI.TextField(buttonRect, stringToEdit);

        List<string> examples = new List<string>();

        if (longList == null)
        {
            longList = new List<string>();
        }

        // Matching is a case-insensitive substring test on the escaped text; the placeholder and
        // empty text give no matches.
        if (stringToEdit != String.Empty && stringToEdit != _default)
        {
            foreach (string item in longList)
            {
                // IgNoRe CaSe : (?i)ac
                Match theMatch = Regex.Match(item, "(?i)" + Regex.Escape(stringToEdit));
                if (theMatch.Success)
                {
                    examples.Add(item);
                }
            }
        }


        if (position.Contains(Event.current.mousePosition) && Input.GetMouseButtonDown(0))
        {
            showList = true;
            // On the clicked pass the full list is shown whatever has been typed; from the next
            // pass on, the typed text filters it again.
            examples = longList;
            if (stringToEdit == _default)
            {
                stringToEdit = String.Empty;
            }

        }


        // Each entry is one fontSize tall, and the visible height is capped at a third of the
        // screen height, plus 10 pixels of padding.
        float size = Mathf.Min(Screen.height / 3f, Enumerable.Count(examples) * fontSize);
        Rect listRect = new Rect(position.x, position.y + height, width, size + 10);






        if (showList)
        {
            // When the field is empty, the whole list is shown instead of nothing.
            if (Enumerable.Count(examples) == 0 && stringToEdit == string.Empty)
            {
                examples = longList;
            }

            string[] list = new string[Enumerable.Count(examples)];



            for (int i = 0; i < Enumerable.Count(examples); i++)
                list[i] = (examples[i]).ToString();

            Rect listcontainer = new Rect(position.x, position.y + height, width, Enumerable.Count(examples) * fontSize + 10);

            size = Mathf.Min(Screen.height / 3f, Enumerable.Count(examples) * fontSize);
            listRect = new Rect(position.x, position.y + height, width, size + 10);

            // The inner content rect is 30 pixels narrower than the visible rect and spans every
            // entry, so the scroll view scrolls vertically once the list is taller than the cap.
            Rect listInnerRect = new Rect(position.x, position.y + height, width - 30, Enumerable.Count(examples) * fontSize);

            scrollPos = GUI.BeginScrollView(listRect, scrollPos, listInnerRect);


            GUI.Box(listcontainer, string.Empty, boxStyle);

            listEntry = GUI.SelectionGrid(listcontainer, listEntry, list, 1, listStyle);

            GUI.EndScrollView();

        }

        // The mouse y is flipped with Screen.height because Input.mousePosition counts from the
        // bottom, while these rects use GUI coordinates.
        if (!listRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            if (!position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
                if (Input.GetMouseButtonDown(0))
                {
                    showList = false;
                    stringToEdit = _default;
                }

        // The index comes from the caller's ref value and is read against examples as built on
        // this pass.
        if (listEntry != -1)
        {
            showList = false;
            stringToEdit = examples[listEntry].ToString();
            return examples[listEntry].ToString();
        }




        return string.Empty;

    }


}
