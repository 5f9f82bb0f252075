using UnityEngine;

/// <summary>
/// The hero's remarks, from the Dialogues on the same object: trees "0" to "3" are the numbered
/// remarks, the trees after them the panic remarks, shown one after another in turn.
/// </summary>
public class Replicas : MonoBehaviour
{
    private const int firstPanicTree = 4;

    private Dialogues dial;
    private int panicCounter;

    void Awake()
    {
        dial = GetComponent<Dialogues>();
    }

    public void activateReplicaNumber(int n)
    {
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial, n.ToString());
    }

    public void activateNextPanicReplica()
    {
        int panicCount = Mathf.Max(dial.trees.Count - firstPanicTree, 1);
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial, (firstPanicTree + panicCounter % panicCount).ToString());
        panicCounter++;
    }
}
