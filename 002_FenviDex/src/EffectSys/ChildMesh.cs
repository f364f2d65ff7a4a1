namespace EffectSys
{
    /// <summary>
    /// The mesh piece of an effect, made from an EffMesh template (it keeps its own mesh when the effect is destroyed). EffChild does the set-up (material, texture, colour, size, place) from the template.
    /// </summary>
    public class ChildMesh : EffChild
    {
    }
}
