/*
 * Serializable pair of integer fields; the empty constructor leaves both zero.
 */
using UnityEngine;

[System.Serializable]
public class Vector2Int
{
    public Vector2Int(int x, int y) {
        this.x = x;
        this.y = y;
    }

    public Vector2Int() {
        
    }

    public int x;
    public int y;
}
