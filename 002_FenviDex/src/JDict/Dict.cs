/*
 * Base for table-backed lookups. A subclass lists its text tables and implements LoadData, which
 * reads tab-separated tables through GetDictRowData, converts each row with the GetData overloads
 * and sets success at the end. LoadInfo either runs that enumerator to completion at once or hands
 * it to a MonoBehaviour as a coroutine. GetProgress compares the entries stored so far against the
 * row count summed when the tables were read. YieldTick spreads the work over frames using static
 * state shared by every subclass.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UtilSys;

namespace JDict
{
	/// <summary>
    /// 딕셔너리를 상속 받지 않고 구현해 보았습니다.
    /// Dictionary 기능의 일부를 구현하는 부분은 많이 부족할 수 있겠지만 이쪽이 성능이 더 나을거라 생각했습니다.
    /// </summary>
    public abstract class Dict
    {
        /// <summary>
        /// Target batch size. It grows slowly while frames are quick, drops faster when they are
        /// slow, and is clamped to 4..256 from its first adjustment on.
        /// </summary>
        private static float max_read_line = 1.0f;
        /// <summary>
        /// Unscaled frame time, in seconds, below which the batch size may grow.
        /// </summary>
        private static float HOPE_DELTA = 0.03f;

        protected bool success;
        /// <summary>
        /// Sum of the row counts of every table read by GetDictRowData. It is only ever added to,
        /// so a second read adds more.
        /// </summary>
        protected int totalProgress;

        protected Strings m_str = new Strings();

        protected List<string>          m_listTextFileName = new List<string>();
        protected string                m_strTextFilePath = string.Empty;

        protected Dict()
        {
        }

        /// <summary>
        /// Synchronous load: loads the text tables first and stops on the first failure. LoadData
        /// is run to completion here, and the result is what it leaves in success.
        /// </summary>
        public bool           LoadInfo(string path)
        {
            this.m_strTextFilePath = path;
            for (int i = 0; i < m_listTextFileName.Count; ++i)
            {
                // A text table that fails to load returns false before LoadData runs.
                if (m_str.LoadString(this.m_strTextFilePath, m_listTextFileName[i]) == false)
                    return false;
            }

            // Calling MoveNext here ignores each yield, so the whole load finishes within this
            // call.
            IEnumerator loader = LoadData();
            while (loader.MoveNext())
            {
            }

            return success;
        }

        public void           LoadInfo(MonoBehaviour owner)
        {
            // Only LoadData runs here; the text tables in m_listTextFileName are loaded only by
            // the path overload.
            owner.StartCoroutine(LoadData());
        }

        public float GetProgress()
        {
            if (totalProgress == 0)
                return 0f;

            // For example, 100 dungeon rows plus 10 chapter rows give 110, and after 55 entries
            // are stored this returns 0.5.
            return GetNumElement() / (float)totalProgress;
        }

        protected abstract int GetNumElement();

        protected abstract IEnumerator LoadData();

        protected bool GetDictRowData(List<string> listFileName, ref List<List<Dictionary<string, string>>> dicRowData)
        {
            // On failure totalProgress is unchanged, and the caller ends its load.
            if ( !JUtil.ReadTabTxt(listFileName, out dicRowData) )
                return false;

            // Each inner list is one table, so this adds the row count of every table named in
            // listFileName.
            foreach (var row in dicRowData)
                totalProgress += row.Count;

            return true;
        }

        /// <summary>
        /// Static, so every subclass and every running load advances the same counter.
        /// </summary>
        static int read_line = 0;

        protected static bool YieldTick()
        {
            ++read_line;
            // Returns false until the counter passes the rounded batch size. At the start
            // max_read_line is 1, so the second call yields. After a quick frame the target
            // becomes 1.501 and is clamped up to 4, so the next yield comes on the fifth call.
            if (read_line <= Mathf.RoundToInt(max_read_line))
                return false;

            // Adding 0.501 per quick frame and subtracting 1 per slow frame makes the size shrink
            // about twice as fast as it grows.
            if( Time.unscaledDeltaTime < HOPE_DELTA ) max_read_line += 0.501f;
            else                                      max_read_line -= 1f;

            max_read_line = Mathf.Clamp(max_read_line, 4f, 256f);

            read_line = 0;

            return true;
        }

        #region [ Data Parsing ]
        /// <summary>
        /// A missing column and an empty cell both count as absent.
        /// </summary>
        private bool CheckField(Dictionary<string, string> row, string fieldName, ref string val)
        {
            if (row.TryGetValue(fieldName, out val) == false)
                return false;

            if (string.IsNullOrEmpty(val))
                return false;

            return true;
        }

        /// <summary>
        /// Every scalar overload follows one rule. An absent field returns false and leaves the
        /// caller's default untouched, while a present but malformed value makes the Parse or
        /// Convert call throw.
        /// </summary>
        protected bool GetData(Dictionary<string, string> row, string fieldName, ref bool data)
        {
            string temp = string.Empty;

            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            // bool.Parse accepts True or False in any letter case.
            data = bool.Parse(temp);

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref byte data)
        {
            string temp = string.Empty;

            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            data = byte.Parse(temp);

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref short data)
        {
            string temp = string.Empty;

            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            data = System.Convert.ToInt16(temp);

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref int data)
        {
            string temp = string.Empty;
            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            data = System.Convert.ToInt32(temp);

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref float data)
        {
            string temp = string.Empty;
            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            // The invariant culture makes a dot the decimal separator whatever the device locale.
            data = System.Convert.ToSingle(temp, System.Globalization.CultureInfo.InvariantCulture);

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref ELbyType data)
        {
            string temp = string.Empty;
            if( CheckField(row, fieldName, ref temp) == false )
                return false;

            // The enum overloads read the cell as a byte, so a value outside 0..255 throws.
            data = (ELbyType)byte.Parse(temp);

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref string data, bool isStingID = false)
        {
            string temp = string.Empty;

            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            // For strings, a cell holding -1 counts as absent, the same value that ends the list
            // overloads.
            if (temp == "-1")
                return false;

            if (isStingID)
                data = STR.Get(temp);
            else
                data = temp;

            return true;
        }

        /// <summary>
        /// Reads the numbered columns fieldName+startIndex, fieldName+startIndex+1 and so on,
        /// appending until one is absent, empty or -1. For example, Item1=5, Item2=7, Item3=-1
        /// yields [5, 7]. It appends without clearing the list and returns true even when nothing
        /// was added.
        /// </summary>
        protected bool GetData(Dictionary<string, string> row, string fieldName, ref List<string> data, int startIndex = 1)
        {
            int i = startIndex;
            while (true)
            {
                string temp = string.Empty;
                if (GetData(row, fieldName + i, ref temp, false) == false)
                    break;

                if (temp == "-1")
                    break;

                data.Add(temp);

                ++i;
            }

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref List<short> data, int startIndex = 1)
        {
            int i = startIndex;
            while (true)
            {
                short temp = -1;
                if (GetData(row, fieldName + i, ref temp) == false)
                    break;

                if (temp == -1)
                    break;

                data.Add(temp);

                ++i;
            }

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref List<JShort> data, int startIndex = 1)
        {
            int i = startIndex;
            while (true)
            {
                short temp = -1;
                if (GetData(row, fieldName + i, ref temp) == false)
                    break;

                if (temp == -1)
                    break;

                data.Add(temp);

                ++i;
            }

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref EPostTitle data)
        {
            string temp = string.Empty;
            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            data = (EPostTitle)byte.Parse(temp);

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref SkillAttrType data)
        {
            string temp = string.Empty;
            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            data = (SkillAttrType)byte.Parse(temp);

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref SkillRangeType data)
        {
            string temp = string.Empty;
            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            data = (SkillRangeType)byte.Parse(temp);

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref JShort data)
        {
            string temp = string.Empty;
            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            data = (JShort)short.Parse(temp);

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref JInt data)
        {
            string temp = string.Empty;
            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            data = (JInt)int.Parse(temp);

            return true;
        }


        protected bool GetData(Dictionary<string, string> row, string fieldName, ref JFloat data)
        {
            string temp = string.Empty;
            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            data = (JFloat)float.Parse(temp);

            return true;
        }

        protected bool GetData(Dictionary<string, string> row, string fieldName, ref JByte data)
        {
            string temp = string.Empty;
            if (CheckField(row, fieldName, ref temp) == false)
                return false;

            data = (JByte)byte.Parse(temp);

            return true;
        }
        #endregion
    }
}
