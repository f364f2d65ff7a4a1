/*
 * A single message that drives every collection shape used with the buffer here: Structure values
 * in a dictionary and in a list, an int list, an Int64-to-int dictionary, a list of lists, and
 * dictionaries whose values are a list or another dictionary. Each outer collection is written as
 * an Int16 count followed by its elements or key/value pairs, and Deserialize reads them back in
 * the same sequence. Inner lists and dictionaries are handed to Put and Get whole.
 */
using System;
using System.Collections.Generic;
using JClass;

public class test : Structure
{
    public int num;
    public string str_test;
    public Dictionary<Int64, DunEvilStart_Req> aaa;
    public List<DunEvilStart_Req> bbb;
    public List<int> ccc;
    public Dictionary<Int64, int> ddd;
    public List<List<int>> listlist;
    public Dictionary<int, List<int>> dictlist;
    public Dictionary<int, Dictionary<Int64, int>> dictdict;

    public test()
    {
        num = 0;
        str_test = string.Empty;
        aaa = new Dictionary<Int64, DunEvilStart_Req>();
        bbb = new List<DunEvilStart_Req>();
        ccc = new List<int>();
        ddd = new Dictionary<Int64, int>();
        listlist = new List<List<int>>();
        dictlist = new Dictionary<int, List<int>>();
        dictdict = new Dictionary<int, Dictionary<Int64, int>>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        // Stream order: num, then aaa, bbb, ccc, ddd, listlist, dictlist, dictdict.
        jEvt.Put(num);

        // Example: aaa with one entry writes count 1, the Int64 key, then that DunEvilStart_Req,
        // whose base fields come before its Int16 sDunID.
        jEvt.Put(Convert.ToInt16(aaa.Count));
        foreach (var element in aaa)
        {
            jEvt.Put(element.Key);
            jEvt.Put((Structure)element.Value);
        }

        jEvt.Put(Convert.ToInt16(bbb.Count));
        foreach (DunEvilStart_Req element in bbb)
        {
            jEvt.Put((Structure)element);
        }

        // Example: ccc holding 5 and 7 writes count 2, then 5, then 7; an empty list writes just
        // the count 0.
        jEvt.Put(Convert.ToInt16(ccc.Count));
        foreach (int element in ccc)
        {
            jEvt.Put(element);
        }

        jEvt.Put(Convert.ToInt16(ddd.Count));
        foreach (var element in ddd)
        {
            jEvt.Put(element.Key);
            jEvt.Put(element.Value);
        }

        jEvt.Put(Convert.ToInt16(listlist.Count));
        foreach (List<int> element in listlist)
        {
            jEvt.Put(element);
        }

        jEvt.Put(Convert.ToInt16(dictlist.Count));
        foreach (var element in dictlist)
        {
            jEvt.Put(element.Key);
            jEvt.Put(element.Value);
        }

        jEvt.Put(Convert.ToInt16(dictdict.Count));
        foreach (var element in dictdict)
        {
            jEvt.Put(element.Key);
            // The inner dictionary is passed to Put whole, with no count written here.
            jEvt.Put(element.Value);
        }

        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref num);

        Int16 aaa_Count = 0;
        jEvt.Get(ref aaa_Count);
        // A negative or zero count skips the loop.
        for (Int16 index = 0; index < aaa_Count; ++index)
        {
            Int64 first = 0;
            jEvt.Get(ref first);
            Structure second = new DunEvilStart_Req();
            jEvt.Get(ref second);
            // A repeated key overwrites the earlier entry rather than throwing.
            aaa[first] = (DunEvilStart_Req)second;
        }

        Int16 bbb_Count = 0;
        jEvt.Get(ref bbb_Count);
        for (Int16 index = 0; index < bbb_Count; ++index)
        {
            Structure element = new DunEvilStart_Req();
            jEvt.Get(ref element);
            bbb.Add((DunEvilStart_Req)element);
        }

        Int16 ccc_Count = 0;
        jEvt.Get(ref ccc_Count);
        for (Int16 index = 0; index < ccc_Count; ++index)
        {
            int element = 0;
            jEvt.Get(ref element);
            ccc.Add(element);
        }

        Int16 ddd_Count = 0;
        jEvt.Get(ref ddd_Count);
        for (Int16 index = 0; index < ddd_Count; ++index)
        {
            Int64 first = 0;
            jEvt.Get(ref first);
            int second = 0;
            jEvt.Get(ref second);
            ddd[first] = second;
        }

        Int16 listlist_Count = 0;
        jEvt.Get(ref listlist_Count);
        for (Int16 index = 0; index < listlist_Count; ++index)
        {
            // A fresh inner list is made for each element and filled by Get before being added.
            List<int> element = new List<int>();
            jEvt.Get(ref element);
            listlist.Add(element);
        }

        Int16 dictlist_Count = 0;
        jEvt.Get(ref dictlist_Count);
        for (Int16 index = 0; index < dictlist_Count; ++index)
        {
            int first = 0;
            jEvt.Get(ref first);
            List<int> second = new List<int>();
            jEvt.Get(ref second);
            dictlist[first] = second;
        }

        Int16 dictdict_Count = 0;
        jEvt.Get(ref dictdict_Count);
        for (Int16 index = 0; index < dictdict_Count; ++index)
        {
            int first = 0;
            jEvt.Get(ref first);
            Dictionary<Int64, int> second = new Dictionary<Int64, int>();
            // A fresh inner dictionary is made for each key and filled by Get before being stored.
            jEvt.Get(ref second);
            dictdict[first] = second;
        }

        return true;
    }

}
