using System;

/// <summary>
/// The bundle version list (dataversion5.json).
/// </summary>
[Serializable]
public class InfoBundle
{
    public InfoItemBundle[] bundles;
}
