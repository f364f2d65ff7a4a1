/*
 * Orders strings longest first; strings of equal length fall back to string.CompareTo, so a null
 * argument throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColorTagComparer : IComparer<string>
{
    public int Compare(string s1, string s2)
    {
        if (s1.Length < s2.Length)
            return 1;
        else if (s1.Length > s2.Length)
            return -1;
        return s1.CompareTo(s2);
    }
}
