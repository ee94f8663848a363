/*
 * Holds speech bubbles that show a text for a set time, with static tallies of how many are shown
 * and which was shown last, and the students' configured lines. Play and Stop change the shown
 * count only when IsShown actually flips, and Update counts the time down and calls Stop at zero.
 * GetDialogue loads its config on first use and draws a random line of the asked kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A speech bubble, shown for a while.
/// </summary>
public class DialoguePop : MonoBehaviour
{
    public Text _Text;

    public static int CurrentShownPopCount { get; private set; }
    public static DialoguePop _LastShownPop { get; private set; }

    public bool IsShown { get; private set; }
    public float _ShownTimeLeft { get; private set; }

    public void Play(string text, float showTime)
    {
        // Counted only on the hidden-to-shown change, so replaying a shown bubble refreshes its
        // text and time without counting it twice.
        if (!IsShown)
            CurrentShownPopCount++;
        IsShown = true;
        _ShownTimeLeft = showTime;
        // Stop does not clear this, so it may still point at a bubble that has since been hidden.
        _LastShownPop = this;
        _Text.text = text;
        _Text.gameObject.SetActive(true);
    }

    public void Stop()
    {
        // Mirrors Play: stopping a hidden bubble leaves the count unchanged.
        if (IsShown)
            CurrentShownPopCount--;
        IsShown = false;
        _ShownTimeLeft = 0;
        _Text.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (!IsShown)
            return;
        // Uses scaled frame time; a showTime of zero or less stops the bubble on the next Update.
        _ShownTimeLeft -= Time.deltaTime;
        if (_ShownTimeLeft <= 0)
            Stop();
    }
}

namespace StudentDialoguePop
{
    public enum ConditionTypes
    {
        Normal,
        EneterClass,
        ClassCommitteeAlive,
        MonthTest,
    }

    /// <summary>
    /// The students' lines, by the kind of moment they are said at.
    /// </summary>
    public class StudentDialoguePopCtrl : Singleton<StudentDialoguePopCtrl>
    {
        [Serializable]
        private class DialogueConfigs
        {
            public List<DialogueConfig> dialogues;
        }

        [Serializable]
        private class DialogueConfig
        {
            public ConditionTypes Type;
            public string Text;
        }

        private List<DialogueConfig> _Dialogues;

        /// <summary>
        /// A random line of that kind.
        /// </summary>
        public string GetDialogue(ConditionTypes type)
        {
            if (null == _Dialogues)
                _Dialogues = LocalConfigsCtrl.Load<DialogueConfigs>("Dialogues").dialogues;
            var lines = _Dialogues.Where(x => x.Type == type).ToList();
            // Range with int arguments excludes its maximum, so the index runs 0 to Count-1; a
            // kind with no lines gives an empty string.
            return lines.Count == 0 ? string.Empty : lines[UnityEngine.Random.Range(0, lines.Count)].Text;
        }
    }
}
