// The pages' function gates: a function (function_limitlevel_config row) opens at its level,
// checked against the account level the exp gives (AccountLevel_config), and the Lenus entry
// picks the open arena mode.
using FastBuf;
using JClass;
using JDRModel;
using Xunit;

[Collection("JNetClient")]
public class PagesATests
{
    const string FunctionRows =
        // Id, ModulName, Level, Dungeon, IsOpenByTime, OpenTime, OpenDay, NormalPic, Name, RemindLevel, FunctionDes, ConditionDes, NpcId
        "12\tGuild\t10\t0\t0\t\t\tpic\tFun_Guild\t8\t\t\t0\r\n" +
        "8\tLenus\t5\t0\t0\t\t\tpic\tFun_Lenus\t3\t\t\t0\r\n";

    static void Load(string functionRows, int exp)
    {
        var loader = new TestLoader();
        ConfigMgr.getInstance().Reset();
        JDRResourceManager.SetLoader(loader);
        loader.Files["Configs/function_limitlevel_config.tsv.bytes"] = functionRows;
        // Level 9 below 1000 exp, level 10 below 2000, level 11 after that.
        loader.Files["Configs/AccountLevel_config.tsv.bytes"] = "9\t1000\t0\t0\r\n10\t2000\t0\t0\r\n11\t-1\t0\t0\r\n";
        Info.jAccountInfo = new JAccountInfo { m_nAccountUID = 1, m_nExp = exp };
    }

    [Fact]
    public void FunctionOpensAtItsLevel()
    {
        Load(FunctionRows, 999);
        Assert.Equal(9, Info.accountLv);
        Assert.False(CommonFun.CheckFunLevelIsCanOpen((int)LJFunType.Guild));
        Assert.True(CommonFun.CheckFunLevelIsCanOpen((int)LJFunType.Lenus));

        Load(FunctionRows, 1500);
        Assert.True(CommonFun.CheckFunLevelIsCanOpen((int)LJFunType.Guild));
    }

    // A town building's label is locked and grey below its function's level and open at it.
    [Fact]
    public void TownBuildingOpensAtItsFunctionLevel()
    {
        var cam = new UnityEngine.GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<UnityEngine.Camera>();
        foreach (int exp in new[] { 999, 1500 })
        {
            Load(FunctionRows + "9\tMultiArena\t10\t0\t0\t\t\tpic\tFun_Arena\t8\t\t\t0\r\n", exp);
            var label = new UnityEngine.GameObject("LabelArena").AddComponent<UnityEngine.RectTransform>();
            label.SetParent(new UnityEngine.GameObject("Labels").transform);
            label.gameObject.AddComponent<UnityEngine.UI.Image>();
            var lockTr = new UnityEngine.GameObject("Lock").AddComponent<UnityEngine.RectTransform>();
            lockTr.SetParent(label);
            new UnityEngine.GameObject("Image").transform.SetParent(lockTr);
            var building = new UnityEngine.GameObject("Arena");
            building.SetActive(false);
            var point = building.AddComponent<ContentPoint>();
            point.eContentType = LJFunType.MultiArena;
            point.rtLabel = label;
            building.SetActive(true);
            Assert.Equal(exp >= 1000, !lockTr.gameObject.activeSelf);
            Assert.Equal(exp >= 1000 ? UnityEngine.Color.white : UnityEngine.Color.grey, label.GetComponent<UnityEngine.UI.Image>().color);
        }
        UnityEngine.Object.DestroyImmediate(cam);
    }

    [Fact]
    public void LenusEntryPrefersTheFiveAgainstFiveMode()
    {
        Load(FunctionRows, 0);
        Assert.Equal(8, CommonFun.JudgeLenusOpenType());

        Load(FunctionRows + "28\tFight5v5\t5\t0\t0\t\t\tpic\tFun_5v5\t3\t\t\t0\r\n", 0);
        Assert.Equal(28, CommonFun.JudgeLenusOpenType());

        // No row for either mode: neither is open.
        Load("12\tGuild\t10\t0\t0\t\t\tpic\tFun_Guild\t8\t\t\t0\r\n", 0);
        Assert.Equal(-1, CommonFun.JudgeLenusOpenType());
    }
}
