using UnityEngine;

/// <summary>
/// Data dialog storing class
/// </summary>
internal class nameDesc
{
    public string name;
    public string descr;
    public Sprite icon;
}

//quest and tree diag
internal class DialAndTree
{
    public string tree;
    public Dialogues dial;

    /// <summary>
    /// Keeps both arguments as given, with no checks.
    /// </summary>
    public DialAndTree(Dialogues dial, string tree)
    {
        this.tree = tree;
        this.dial = dial;
    }
}
