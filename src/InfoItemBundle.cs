/*
 * One entry of InfoBundle.bundles: a bundle's name, version number and link.
 */
using System;

[Serializable]
public class InfoItemBundle
{
    public string name;
    public int version;
    public string link;
}
