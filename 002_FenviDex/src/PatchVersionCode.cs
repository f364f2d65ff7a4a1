/*
 * Turns a dotted version string into four integer parts and keeps the raw string and a patch URL
 * with them, so that versions can be compared with ==, !=, < and >. All comparisons use only the
 * four numbers, checked in the order main, middle, micro, patch.
 */
using UnityEngine;

public class PatchVersionCode
{
    public int main;
    public int micro;
    public int middle;
    public int patch;
    public string url;
    public string version;

    public PatchVersionCode(string v, string patch_url)
    {
        string[] versionParts = v.Split('.');
        for (int i = 0; i < Mathf.Min(versionParts.Length, 4); i++)
        {
            if (i == 0)
            {
                this.main = int.Parse(versionParts[i]);
            }
            else if (i == 1)
            {
                // The second part goes to middle and the third to micro, which is not the order
                // the fields are declared in.
                this.middle = int.Parse(versionParts[i]);
            }
            else if (i == 2)
            {
                this.micro = int.Parse(versionParts[i]);
            }
            else
            {
                this.patch = int.Parse(versionParts[i]);
            }
        }
        this.version = v;
        this.url = patch_url;
    }

    public static bool operator ==(PatchVersionCode left, PatchVersionCode right)
    {
        // The url and version strings play no part, so "1.02" equals "1.2".
        return (((left.main == right.main) && (left.middle == right.middle)) && (left.micro == right.micro)) && (left.patch == right.patch);
    }

    public static bool operator !=(PatchVersionCode left, PatchVersionCode right)
    {
        return !(left == right);
    }

    public static bool operator <(PatchVersionCode left, PatchVersionCode right)
    {
        // The first part that differs decides the result: 1.10.0 against 1.9.5 stops at middle,
        // where 10 > 9 gives false.
        if (left.main < right.main)
        {
            return true;
        }
        if (left.main > right.main)
        {
            return false;
        }
        if (left.middle < right.middle)
        {
            return true;
        }
        if (left.middle > right.middle)
        {
            return false;
        }
        if (left.micro < right.micro)
        {
            return true;
        }
        if (left.micro > right.micro)
        {
            return false;
        }
        if (left.patch < right.patch)
        {
            return true;
        }
        if (left.patch > right.patch)
        {
            return false;
        }
        // Equal versions give false here and in the > operator.
        return false;
    }

    public static bool operator >(PatchVersionCode left, PatchVersionCode right)
    {
        if (left.main > right.main)
        {
            return true;
        }
        if (left.main < right.main)
        {
            return false;
        }
        if (left.middle > right.middle)
        {
            return true;
        }
        if (left.middle < right.middle)
        {
            return false;
        }
        if (left.micro > right.micro)
        {
            return true;
        }
        if (left.micro < right.micro)
        {
            return false;
        }
        if (left.patch > right.patch)
        {
            return true;
        }
        if (left.patch < right.patch)
        {
            return false;
        }
        return false;
    }
}
