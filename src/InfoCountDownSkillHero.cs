/*
 * Builds the list of skill countdowns, either by parsing a JSON text asset or from a character's
 * data. The InfoCharacter overload fills entries 0 to 2 for Q, W and E and leaves entries 3 and 4
 * at default values.
 */
using UnityEngine;

[System.Serializable]
public class InfoCountDownSkillHero
{
    public CountDownSkill[] arrCountDownSkill;


    public static InfoCountDownSkillHero CreateFromJSON(string resourcePath)
    {
        // Reads a JSON TextAsset from Resources; a missing asset leaves textAsset null.
        TextAsset textAsset = Resources.Load(resourcePath) as TextAsset;
        return JsonUtility.FromJson<InfoCountDownSkillHero>(textAsset.text);
    }

    public static InfoCountDownSkillHero CreateFromJSON(InfoCharacter infoCharacter)
    {
        InfoCountDownSkillHero infoCountDownSkill = new InfoCountDownSkillHero();

        CharacterSkillUpdate characterSkillUpdate = Config.GetCharacterSkillUpdate(infoCharacter.id);
        float[] countDown = new float[5];
        for (int i = 0; i < 4; i++)
        {
            // Skill level is read from PlayerPrefs under the character id plus SkilLevel plus the
            // index, and defaults to 1. listSkill needs at least four entries.
            int lvSkill = PlayerPrefs.GetInt(infoCharacter.id + "SkilLevel" + i, 1);
            float reduction = characterSkillUpdate.listSkill[i].cooldown * lvSkill;
            float max = characterSkillUpdate.listSkill[i].cooldownMax;
            // Example: cooldown 0.5 at level 4 gives 2; with cooldownMax 1.5 the reduction is
            // capped at 1.5.
            if (reduction > max)
            {
                reduction = max;
            }
            countDown[i] = reduction;
        }

        CountDownSkill[] arrCountDownSkill = new CountDownSkill[5];
        arrCountDownSkill[0] = new CountDownSkill();
        arrCountDownSkill[0].timeCountDown = infoCharacter.attack_Q.timeDelay;
        // The re-use cooldown is timeSkill minus the reduction, for example 10 - 1.5 = 8.5
        // seconds. maxIndexCombo is the number of rateDamge entries.
        arrCountDownSkill[0].timeCountDownReSkill = infoCharacter.attack_Q.timeSkill - countDown[0];
        arrCountDownSkill[0].maxIndexCombo = infoCharacter.attack_Q.rateDamge.Length;

        arrCountDownSkill[1] = new CountDownSkill();
        arrCountDownSkill[1].timeCountDown = infoCharacter.attack_W.timeDelay;
        arrCountDownSkill[1].timeCountDownReSkill = infoCharacter.attack_W.timeSkill - countDown[1];
        arrCountDownSkill[1].maxIndexCombo = infoCharacter.attack_W.rateDamge.Length;

        arrCountDownSkill[2] = new CountDownSkill();
        arrCountDownSkill[2].timeCountDown = infoCharacter.attack_E.timeDelay;
        arrCountDownSkill[2].timeCountDownReSkill = infoCharacter.attack_E.timeSkill - countDown[2];
        arrCountDownSkill[2].maxIndexCombo = infoCharacter.attack_E.rateDamge.Length;

        // In the all-default entries, timeCountDown and maxIndexCombo are zero, so each actionCd
        // closes the window at once and no re-use cooldown starts.
        arrCountDownSkill[3] = new CountDownSkill();

        arrCountDownSkill[4] = new CountDownSkill();
        infoCountDownSkill.arrCountDownSkill = arrCountDownSkill;
        return infoCountDownSkill;
    }
}
