using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DialogueLine
{
    public string text;
    public string user;
    public string trigger;
    public string tag;
    public bool binary;
    public bool end;
    public int[] choices;
}

[Serializable]
public class DialogueTree
{
    public List<DialogueLine> lines;
}

/// <summary>
/// Dialogue trees, named by their index ("0", "1", ...). A line's text and user are localisation and
/// speaker keys. A line with choices offers the lines of the tree at those indices, and the one
/// chosen is said next; a binary line picks one of them by its tag. A line without choices goes on
/// to the following one and is the last when it is marked end or nothing follows. A tree that is
/// missing or empty shows one empty line and ends.
/// </summary>
public class Dialogues : MonoBehaviour
{
    public List<DialogueTree> trees;

    private static readonly DialogueLine emptyLine = new DialogueLine { text = string.Empty, user = string.Empty, trigger = string.Empty, tag = string.Empty, choices = new int[0] };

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
        return line.end || line.choices.Length == 0 && (tree == null || current >= tree.lines.Count - 1);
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
        string[] texts = new string[line.choices.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i] = tree.lines[line.choices[i]].text;
        }
        return texts;
    }

    public string[] GetChoicesTags()
    {
        string[] tags = new string[line.choices.Length];
        for (int i = 0; i < tags.Length; i++)
        {
            tags[i] = tree.lines[line.choices[i]].tag;
        }
        return tags;
    }

    public void NextChoice(string choice)
    {
        foreach (int index in line.choices)
        {
            if (tree.lines[index].text == choice)
            {
                goTo(index);
                return;
            }
        }
    }

    public void NextBinaryChoiseForIndex(int index)
    {
        goTo(line.choices[index]);
    }

    private void goTo(int index)
    {
        current = index;
        triggerRaised = false;
    }
}
