/// <summary>
/// Weapon names start at 1000; Null follows implicitly as 1002.
/// </summary>
public enum WeaponName
{
    割草机 = 1000,
    割草车 = 1001,
    Null
}
