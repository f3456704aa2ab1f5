/*
 * Shows the enemies left at one checkpoint out of its total, as "left/max".
 */
using UnityEngine;
using UnityEngine.UI;

public class MMCountEnemy : MonoBehaviour
{
    public Text txtCount;

    private int checkPoint;
    private int countEnemy;
    private int maxEnemy;

    public void SetInitWayEnemy(int _checkPoint, int max)
    {
        checkPoint = _checkPoint;
        countEnemy = max;
        maxEnemy = max;
        ShowCount();
    }

    public void SetEnemyDie(int _checkPoint)
    {
        // Deaths at other checkpoints are ignored and the count stops at 0. For example, after
        // setup with 5, one death shows 4/5.
        if (_checkPoint == checkPoint && countEnemy > 0)
        {
            countEnemy--;
            ShowCount();
        }
    }

    private void ShowCount()
    {
        txtCount.text = countEnemy + "/" + maxEnemy;
    }
}
