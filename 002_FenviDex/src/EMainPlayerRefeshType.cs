/// <summary>
/// Which part of a town player's head panel a refresh message changes (CityPlayer.RefreshPlayerHeaderInfo):
/// the name frame, the nobility title or the rank title.
/// </summary>
public enum EMainPlayerRefeshType
{
    NAMEBG = 0,
    NOBLITY,
    RANKTITLE,
}
