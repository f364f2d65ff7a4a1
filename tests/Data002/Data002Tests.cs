// Config tables as the client loads them: JDRAppliaction's Awake hands itself to JDRResourceManager
// as the resource loader; ConfigMgr asks it for "Configs/<table>.tsv" as ".bytes", and it reads the
// table through Bundle (here without asset bundles, so from Resources/Configs/<table>.bytes under
// the engine stand-in's run folder).
using System;
using System.IO;
using FastBuf;
using UnityEngine;
using Xunit;

// ConfigMgr and the battle library's tests share the one static resource loader, so the tests
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

[Collection("JNetClient")]
public class Data002Tests : IDisposable
{
    readonly string previousRoot = EngineLoop.RootFolder;
    readonly string root = Path.Combine(Path.GetTempPath(), "Data002Tests-" + Guid.NewGuid().ToString("N"));
    readonly GameObject app;

    public Data002Tests()
    {
        EngineLoop.RootFolder = root;
        Directory.CreateDirectory(Configs);
        // The tables this test folder ships (tests/Data002/Resources/Configs).
        string repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "Client.slnx"))) repo = Path.GetDirectoryName(repo);
        foreach (string f in Directory.GetFiles(Path.Combine(repo, "tests", "Data002", "Resources", "Configs")))
            File.Copy(f, Path.Combine(Configs, Path.GetFileName(f)));

        app = new GameObject("JDRAppliaction");
        app.SetActive(false);
        app.AddComponent<JDRAppliaction>();
        app.AddComponent<Bundle>().IsUseBundle = false;
        app.SetActive(true);
        ConfigMgr.getInstance().Reset();
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(app);
        Bundle.GIsUseBundle = true;
        EngineLoop.RootFolder = previousRoot;
        Directory.Delete(root, true);
    }

    string Configs { get { return Path.Combine(root, "Data", "Resources", "Configs"); } }

    [Fact]
    public void ConfigTableShippedAsTsvLoadsThroughTheApplicationLoader()
    {
        var potion = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(101);

        Assert.Equal("Item_Potion", potion.Name);
        Assert.Equal(50, potion.Value);
        Assert.Equal(2, ConfigMgr.getInstance().getList<ConsumeItem_config>().Count);
        Assert.Null(ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(103));
    }

    [Fact]
    public void DuplicateIdKeepsTheFirstRowAndAMissingTableIsTriedAgain()
    {
        File.WriteAllText(Path.Combine(Configs, "Article_config.bytes"), "5\t1\n5\t2\n6\t3\n");

        Assert.Equal(2, ConfigMgr.getInstance().getList<Article_config>().Count);
        Assert.Equal(1, ConfigMgr.getInstance().getByEntry<Article_config>(5).Type);

        Assert.Null(ConfigMgr.getInstance().getByEntry<Box_config>(1));
        Assert.Empty(ConfigMgr.getInstance().getList<Box_config>());
        File.WriteAllText(Path.Combine(Configs, "Box_config.bytes"), "1\tbox01\tbox01_die\t3\t2\t0\t\t0\t0.8\tbreak\t1\t1\n");
        Assert.Equal("box01", ConfigMgr.getInstance().getByEntry<Box_config>(1).Res);
    }
}
