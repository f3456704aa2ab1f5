/*
 * Serializable wrapper that holds an array of Hero records as one object.
 */
using System;

[Serializable]
public class HeroList
{
    public Hero[] Heroes;
}
