/*
 * Orders FieldAutoPoint values by ascending Index, so sorting with it puts lower indices first;
 * equal indices compare as 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class AutoPointComparer : IComparer<FieldAutoPoint>
{
    public AutoPointComparer() { }
    public int Compare(FieldAutoPoint s1, FieldAutoPoint s2)
    {
        if (s1.Index < s2.Index)
        {
            return -1;
        }
        if(s1.Index > s2.Index)
        {
            return 1;
        }
        return 0;
    }
}
