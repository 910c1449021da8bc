/*
 * Loads every dialogue line at Awake, grouped by id in file order, and plays one group at a time.
 * StartSequence shows the first line, and each nextKey press in Update either finishes the typing
 * line or moves on, ending the sequence after the last line. Only one chatbox is shown at a time:
 * the one whose targetId matches the line's speaker. EndSequence hides all boxes and runs the
 * stored end callback once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DeathLoop
{
    /// <summary>
    /// Plays dialogue sequences from Resources/Conversations (a line each: id|speaker|text) in the
    /// chatbox whose targetId is the speaker; nextKey shows a typing line in full, else the next one.
    /// </summary>
    public class ConversationManager : MonoBehaviour
    {
        public static ConversationManager Instance;
        public List<CVChatbox> chatboxes;
        public KeyCode nextKey = KeyCode.Space;
        public bool isSequenceRunning;

        private readonly Dictionary<string, List<string[]>> sequences = new Dictionary<string, List<string[]>>();
        private List<string[]> currentLines;
        private int lineIndex;
        private CVChatbox currentBox;
        private Action onSequenceEnd;

        private void Awake()
        {
            Instance = this;
            foreach (string line in Resources.Load<TextAsset>("Conversations").text.Split('\n'))
            {
                // Trim drops a trailing carriage return. A line with fewer than three fields is
                // skipped, and fields after the third are ignored, so "a|b|c|d" shows "c".
                string[] parts = line.Trim().Split('|');
                if (parts.Length < 3)
                {
                    continue;
                }
                if (!sequences.ContainsKey(parts[0]))
                {
                    sequences[parts[0]] = new List<string[]>();
                }
                sequences[parts[0]].Add(parts);
            }
        }

        public void StartSequence(string id, Action onSequenceStart = null, Action onSequenceEnd = null)
        {
            if (!sequences.TryGetValue(id, out currentLines))
            {
                // An unknown id logs an error and leaves any running sequence as it was.
                Debug.LogError("Không tìm thấy: " + id);
                return;
            }
            isSequenceRunning = true;
            lineIndex = 0;
            this.onSequenceEnd = onSequenceEnd;
            onSequenceStart?.Invoke();
            ShowLine();
        }

        private void Update()
        {
            if (!isSequenceRunning || !Input.GetKeyDown(nextKey))
            {
                return;
            }
            // A press while the text is still typing shows it in full; the next press advances.
            if (currentBox.isRunning)
            {
                currentBox.ShowFull();
            }
            else if (++lineIndex < currentLines.Count)
            {
                ShowLine();
            }
            else
            {
                EndSequence();
            }
        }

        private void ShowLine()
        {
            string[] line = currentLines[lineIndex];
            currentBox = chatboxes.Find(c => c.targetId == line[1]);
            foreach (CVChatbox box in chatboxes)
            {
                if (box != currentBox)
                {
                    box.Hide();
                }
            }
            currentBox.Show(line[2]);
        }

        public void EndSequence()
        {
            foreach (CVChatbox box in chatboxes)
            {
                box.Hide();
            }
            isSequenceRunning = false;
            // Taken off first, so the callback may start the next sequence.
            Action callback = onSequenceEnd;
            onSequenceEnd = null;
            callback?.Invoke();
        }
    }
}
