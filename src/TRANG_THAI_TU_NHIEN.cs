/// <summary>
/// Natural state of a fighter: rising (UP), falling (DOWN) or on the ground (LAND).
/// </summary>
public enum TRANG_THAI_TU_NHIEN
{
    UP,
    DOWN,
    LAND
}
