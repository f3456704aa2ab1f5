/// <summary>
/// One move: the button (1 = A, 2..6 = Q, W, E, R, F) and the combo step it answers, on the
/// ground or in the air, with the skill type that the fighter's damage class is given.
/// </summary>
public class ChieuThucV2
{
    public int idChieu;
    public int nutBam;
    public int buoc;
    public bool trenKhong;
    public SkillType skillType;
    public string tenAnimation;
}
