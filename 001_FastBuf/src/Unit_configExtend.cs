using System;
using System.Collections.Generic;
namespace FastBuf {
    /// <summary>
    /// The lists a Unit_config row holds as text or spread over columns, parsed once: the basic
    /// attack sequence (AtkId, '|' separated) and the skill ids (SkillID1..SkillID10 that are set).
    /// </summary>
    public class Unit_configExtend {
        public List<short> AtkIdList = new List<short>();
        public List<int> SkillIDList = new List<int>();

        /// <summary>
        /// Empty AtkId entries are skipped; a non-numeric entry throws FormatException.
        /// </summary>
        public void Parse (Unit_config cfg) {
            AtkIdList.Clear();
            SkillIDList.Clear();
            if (!string.IsNullOrEmpty(cfg.AtkId)) {
                foreach (var s in cfg.AtkId.Split('|')) {
                    if (s.Trim().Length > 0)
                        AtkIdList.Add(short.Parse(s.Trim()));
                }
            }
            int[] skills = { cfg.SkillID1, cfg.SkillID2, cfg.SkillID3, cfg.SkillID4, cfg.SkillID5,
                cfg.SkillID6, cfg.SkillID7, cfg.SkillID8, cfg.SkillID9, cfg.SkillID10 };
            foreach (var id in skills) {
                if (id > 0)
                    SkillIDList.Add(id);
            }
        }
    }
}
