/// <summary>
/// Shadow quality setting (Info.QualityOfShadow): the cheap kinds under a unit, a round blob or a
/// flat projected plane; higher settings cast real shadows instead.
/// </summary>
public enum EShadowType
{
    Circle = 0,
    ShadowPlane = 1,
}
