using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DialogueChoice
{
    public string text;
    public string tag;
    public int next;
}

[Serializable]
public class DialogueLine
{
    public string text;
    public string user;
    public string trigger;
    public bool binary;
    public bool end;
    public List<DialogueChoice> choices;
}

[Serializable]
public class DialogueTree
{
    public List<DialogueLine> lines;
}

/// <summary>
/// Dialogue trees, named by their index ("0", "1", ...). A line's text and user are localisation and
/// speaker keys; its choices lead to other lines of the same tree by index. A line without choices
/// goes on to the next one and is the last when it is marked end or nothing follows. A tree that is
/// missing or empty shows one empty line and ends.
/// </summary>
public class Dialogues : MonoBehaviour
{
    public List<DialogueTree> trees;

    private static readonly DialogueLine emptyLine = new DialogueLine { text = string.Empty, user = string.Empty, trigger = string.Empty, choices = new List<DialogueChoice>() };

    private DialogueTree tree;
    private int current;
    // A line's trigger is raised once each time the line is reached.
    private bool triggerRaised;

    private DialogueLine line
    {
        get { return tree != null && current < tree.lines.Count ? tree.lines[current] : emptyLine; }
    }

    public void SetTree(string name)
    {
        int index;
        tree = int.TryParse(name, out index) && index >= 0 && index < trees.Count ? trees[index] : null;
        Reset();
    }

    public void Reset()
    {
        goTo(0);
    }

    public void Next()
    {
        goTo(current + 1);
    }

    public bool End()
    {
        return line.end || line.choices.Count == 0 && (tree == null || current >= tree.lines.Count - 1);
    }

    public string GetCurrentDialogue()
    {
        return line.text;
    }

    public string GetCurrentUserId()
    {
        return line.user;
    }

    public bool HasTrigger()
    {
        return !triggerRaised && !string.IsNullOrEmpty(line.trigger);
    }

    public string GetTrigger()
    {
        triggerRaised = true;
        return line.trigger;
    }

    public bool IsBinaryNode()
    {
        return line.binary;
    }

    public string[] GetChoices()
    {
        string[] texts = new string[line.choices.Count];
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i] = line.choices[i].text;
        }
        return texts;
    }

    public string[] GetChoicesTags()
    {
        string[] tags = new string[line.choices.Count];
        for (int i = 0; i < tags.Length; i++)
        {
            tags[i] = line.choices[i].tag;
        }
        return tags;
    }

    public void NextChoice(string choice)
    {
        foreach (DialogueChoice c in line.choices)
        {
            if (c.text == choice)
            {
                goTo(c.next);
                return;
            }
        }
    }

    public void NextBinaryChoiseForIndex(int index)
    {
        goTo(line.choices[index].next);
    }

    private void goTo(int index)
    {
        current = index;
        triggerRaised = false;
    }
}
