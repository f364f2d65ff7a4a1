/// <summary>
/// Resource packs downloaded after the first start. The values are the pack counts that
/// CommonFun.DownloadPack asks to have unlocked: the base pack is 1, the single-player modes
/// (fight tour beyond its first floor) come in the second pack.
/// </summary>
public static class StreamingAssetDownload
{
    public enum FTDownloadType
    {
        TYPE_SINGLE_MODE = 2,
    }
}
