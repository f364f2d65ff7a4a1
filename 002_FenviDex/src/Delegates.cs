/// <summary>
/// Two callback signatures: one parameterless, one taking a tip and progress.
/// </summary>
public delegate void DestReachedCallBack();

public delegate void HotUpdateProgress(string tip, float progress);
