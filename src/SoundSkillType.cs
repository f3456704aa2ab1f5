/// <summary>
/// Sound effects of a fighter. The name is the clip's file name under Sounds/&lt;_pathFile&gt;/.
/// </summary>
public enum SoundSkillType
{
    jump,
    fallDown,
    move,
    move1,
    T_1006_R
}
