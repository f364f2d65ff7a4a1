namespace EffectSys
{
    /// <summary>
    /// The slash arc piece of an effect, made from an EffSlash template. EffChild does the set-up (material, texture, colour, size, place) from the template.
    /// </summary>
    public class ChildSlash : EffChild
    {
    }
}
