public class ExclusiveWeaponWrapper
{
}
