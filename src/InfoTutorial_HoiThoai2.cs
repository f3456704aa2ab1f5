/*
 * One tutorial step: the array of its dialogue lines.
 */
using System;

[Serializable]
public class InfoTutorial_HoiThoai2
{
    public InfoTutorial_HoiThoai[] hoithoai;
}
