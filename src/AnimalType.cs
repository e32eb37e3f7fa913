/// <summary>
/// Lists six animal kinds, numbered from zero in declaration order.
/// </summary>
public enum AnimalType
{
    羊 = 0,
    牛,
    鹿,
    鸡,
    鸭,
    鹅,
}
