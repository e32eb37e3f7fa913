/// <summary>
/// Four floating UI element kinds, numbered from zero in order.
/// </summary>
public enum FloatingUIType
{
    FloatAmount = 0,
    FloatCoinGet,
    FloatButton,
    FloatCoinStock
}
