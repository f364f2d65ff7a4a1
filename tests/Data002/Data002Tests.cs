// Config tables as the client loads them: ConfigMgr asks the resource loader for
// "Configs/<table>.tsv" (as ".bytes") and keys the rows by getEntry.
using FastBuf;
using JDRModel;
using Xunit;

// ConfigMgr and the battle library's tests share the one static resource loader, so the tests
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Data002Tests
{
    static TestLoader NewLoader()
    {
        var loader = new TestLoader();
        ConfigMgr.getInstance().Reset();
        JDRResourceManager.SetLoader(loader);
        return loader;
    }

    [Fact]
    public void ConfigTableLoadsFromTsvThroughTheResourceLoader()
    {
        var loader = NewLoader();
        loader.Files["Configs/ConsumeItem_config.tsv.bytes"] =
            "101\tItem_Potion\tDesc_Potion\ticon_potion\t2\t1\t50\t10\t5\t3\t0\t0\r\n" +
            "102\tItem_Ether\tDesc_Ether\ticon_ether\t2\t2\t80\t20\t8\t5\t0\t0\r\n";

        var potion = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(101);

        Assert.Equal("Item_Potion", potion.Name);
        Assert.Equal(50, potion.Value);
        Assert.Equal(2, ConfigMgr.getInstance().getList<ConsumeItem_config>().Count);
        Assert.Null(ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(103));
    }

    [Fact]
    public void DuplicateIdKeepsTheFirstRowAndAMissingTableIsTriedAgain()
    {
        var loader = NewLoader();
        loader.Files["Configs/Article_config.tsv.bytes"] = "5\t1\n5\t2\n6\t3\n";

        Assert.Equal(2, ConfigMgr.getInstance().getList<Article_config>().Count);
        Assert.Equal(1, ConfigMgr.getInstance().getByEntry<Article_config>(5).Type);

        Assert.Null(ConfigMgr.getInstance().getByEntry<Box_config>(1));
        Assert.Empty(ConfigMgr.getInstance().getList<Box_config>());
        loader.Files["Configs/Box_config.tsv.bytes"] = "1\tbox01\tbox01_die\t3\t2\t0\t\t0\t0.8\tbreak\t1\t1\n";
        Assert.Equal("box01", ConfigMgr.getInstance().getByEntry<Box_config>(1).Res);
    }
}
