/// <summary>
/// What the AI of an AbsEnemy is handling: walking to its target, attacking it, or standing
/// (CHIEN_THANG: no target left, or told to wait; the AI leaves it at its next decision).
/// </summary>
public enum TYPE_TRANG_THAI_XULY_ENEMY
{
    TIM_MUC_TIEU,
    TAN_CONG,
    CHIEN_THANG
}
