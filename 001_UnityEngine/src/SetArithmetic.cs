/*
 * Appends random operands from 3 to 19 (the int upper bound is exclusive), then one more sign than
 * numbers: a blank first, then random + or -. The lists are never cleared, so repeated calls
 * append.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetArithmetic
{
    public List<string> numberList = new List<string>();
    public List<string> signList = new List<string>();

    public void SetLists(int length)
    {
        for (int i = 0; i < length; i++)
        {
            string number = Random.Range(3,20).ToString();
            numberList.Add(number);
        }
        for (int i = 0; i <= numberList.Count; i++)
        {
            if (i == 0)
            {
                signList.Add(" ");
            }
            else
            {
                int sign = Random.Range(0, 2);
                if (sign == 0)
                {
                    signList.Add("+");
                }
                else
                {
                    signList.Add("-");
                }
            }
        }
    }
}
