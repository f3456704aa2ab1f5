using System;
using System.Collections.Generic;

/// <summary>
/// The move table of one fighter, built from its InfoCharacter: each attack record gives one move
/// per entry of its rateDamge (the combo steps). Button 1 (A) has ground steps from attack_A and
/// air steps from attack_Jump_A; buttons 2..6 (Q, W, E, R, F) have ground steps only.
/// </summary>
public class HeThongChieuThucV2
{
    public List<ChieuThucV2> listChieu = new List<ChieuThucV2>();
    public bool isAttackLand;
    public bool isAttackJump;

    public HeThongChieuThucV2(InfoCharacter info)
    {
        // A fighter without attack records still gets one plain ground attack.
        them(1, false, "SKILL_A_", info != null && info.attack_A != null && info.attack_A.rateDamge != null && info.attack_A.rateDamge.Length > 0 ? info.attack_A.rateDamge.Length : 1);
        if (info != null)
        {
            them(1, true, "SKILL_JUMP_A", dem(info.attack_Jump_A == null ? null : info.attack_Jump_A.rateDamge));
            them(2, false, "SKILL_Q_", dem(info.attack_Q == null ? null : info.attack_Q.rateDamge));
            them(3, false, "SKILL_W_", dem(info.attack_W == null ? null : info.attack_W.rateDamge));
            them(4, false, "SKILL_E_", dem(info.attack_E == null ? null : info.attack_E.rateDamge));
            them(5, false, "SKILL_R_", dem(info.attack_R == null ? null : info.attack_R.rateDamge));
            them(6, false, "SKILL_F_", dem(info.attack_F == null ? null : info.attack_F.rateDamge));
        }
    }

    static int dem(float[] rates)
    {
        return rates == null ? 0 : rates.Length;
    }

    /// <summary>
    /// Stops at the last step that SkillType names (e.g. SKILL_F_4).
    /// </summary>
    void them(int nutBam, bool trenKhong, string prefix, int count)
    {
        for (int i = 0; i < count; i++)
        {
            SkillType skillType;
            if (!Enum.TryParse(prefix + (i + 1), out skillType))
            {
                break;
            }
            ChieuThucV2 chieu = new ChieuThucV2();
            chieu.idChieu = nutBam * 100 + (trenKhong ? 50 : 0) + i;
            chieu.nutBam = nutBam;
            chieu.buoc = i;
            chieu.trenKhong = trenKhong;
            chieu.skillType = skillType;
            chieu.tenAnimation = skillType.ToString();
            listChieu.Add(chieu);
            if (trenKhong) isAttackJump = true; else isAttackLand = true;
        }
    }

    ChieuThucV2 tim(int nutBam, bool trenKhong, int buoc)
    {
        return listChieu.Find(c => c.nutBam == nutBam && c.trenKhong == trenKhong && c.buoc == buoc);
    }

    /// <summary>
    /// The next step of this button in the current combo: as many steps as the button already
    /// appears in listIdDaThucHien. Null when the chain is used up or the state has no such move.
    /// </summary>
    public ChieuThucV2 checkGetChieuThucPlayer(int nutBam, List<int> listIdDaThucHien, TRANG_THAI_TU_NHIEN trangThai)
    {
        return tim(nutBam, trangThai != TRANG_THAI_TU_NHIEN.LAND, listIdDaThucHien.FindAll(b => b == nutBam).Count);
    }

    /// <summary>
    /// For a skill whose own combo is tracked by its cooldown entry: the step after idChieuNow
    /// (-1 = first step).
    /// </summary>
    public ChieuThucV2 checkGetChieuThucPlayer(int nutBam, int idChieuNow, List<int> listIdDaThucHien, TRANG_THAI_TU_NHIEN trangThai)
    {
        ChieuThucV2 now = listChieu.Find(c => c.idChieu == idChieuNow);
        return tim(nutBam, trangThai != TRANG_THAI_TU_NHIEN.LAND, now == null || now.nutBam != nutBam ? 0 : now.buoc + 1);
    }
}
