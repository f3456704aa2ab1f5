/*
 * Twenty tutorial steps, each a dialogue held as an InfoTutorial_HoiThoai2. Because the class is
 * [Serializable], Unity's serializer fills the fields by their names.
 */
using System;

[Serializable]
public class InfoTutorial
{
    /// <summary>
    /// The steps are fixed fields, not an array, so a new step needs a new field named like the
    /// rest.
    /// </summary>
    public InfoTutorial_HoiThoai2 tut_1;
    public InfoTutorial_HoiThoai2 tut_2;
    public InfoTutorial_HoiThoai2 tut_3;
    public InfoTutorial_HoiThoai2 tut_4;
    public InfoTutorial_HoiThoai2 tut_5;
    public InfoTutorial_HoiThoai2 tut_6;
    public InfoTutorial_HoiThoai2 tut_7;
    public InfoTutorial_HoiThoai2 tut_8;
    public InfoTutorial_HoiThoai2 tut_9;
    public InfoTutorial_HoiThoai2 tut_10;
    public InfoTutorial_HoiThoai2 tut_11;
    public InfoTutorial_HoiThoai2 tut_12;
    public InfoTutorial_HoiThoai2 tut_13;
    public InfoTutorial_HoiThoai2 tut_14;
    public InfoTutorial_HoiThoai2 tut_15;
    public InfoTutorial_HoiThoai2 tut_16;
    public InfoTutorial_HoiThoai2 tut_17;
    public InfoTutorial_HoiThoai2 tut_18;
    public InfoTutorial_HoiThoai2 tut_19;
    public InfoTutorial_HoiThoai2 tut_20;
}
