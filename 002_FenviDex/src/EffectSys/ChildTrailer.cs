namespace EffectSys
{
    /// <summary>
    /// The trail piece of an effect, made from an EffTrail template. EffChild does the set-up (material, texture, colour, size, place) from the template.
    /// </summary>
    public class ChildTrailer : EffChild
    {
    }
}
