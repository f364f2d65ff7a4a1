namespace EffectSys
{
    /// <summary>
    /// The flat quad piece of an effect, made from an EffPlane template. EffChild does the set-up (material, texture, colour, size, place) from the template.
    /// </summary>
    public class ChildPlane : EffChild
    {
    }
}
