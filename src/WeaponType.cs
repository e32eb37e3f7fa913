/// <summary>
/// Two weapon categories, valued explicitly as zero and one.
/// </summary>
public enum WeaponType
{
    手持 = 0,
    载具 = 1
}
