/*
 * Serializable record that pairs a mission id with an integer value.
 */
using System;

[Serializable]
public class InfoMission
{
    public int id;
    public int value;
}
