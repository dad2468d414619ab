/*
 * The dialogue panel of DialogueSystem. readString shows the panel and types the line one letter
 * every timeBetweenLetter seconds. A click on its button while typing shows the whole line; a click
 * after the line is shown tells DialogueSystem the line is finished.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Script.Dialogue
{
    public class DialoguePanel : MonoBehaviour
    {
        public tk2dTextMesh text;
        public tk2dUIItem button;

        protected string line = string.Empty;
        protected bool typing;

        public void init()
        {
            if (button == null)
            {
                button = GetComponent<tk2dUIItem>();
            }
            button.OnClick -= clicked;
            button.OnClick += clicked;
            hide();
        }

        public void readString(string line)
        {
            this.line = line;
            gameObject.SetActive(true);
            stopDialogue();
            StartCoroutine(typeLine());
        }

        private IEnumerator typeLine()
        {
            typing = true;
            show(string.Empty);
            for (int i = 1; i <= line.Length; i++)
            {
                float delay = DialogueSystem.Instance.timeBetweenLetter;
                yield return delay > 0f ? new WaitForSeconds(delay) : null;
                show(line.Substring(0, i));
            }
            typing = false;
        }

        private void show(string shown)
        {
            text.text = shown;
            text.Commit();
        }

        private void clicked()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            if (typing)
            {
                stopDialogue();
                show(line);
            }
            else
            {
                DialogueSystem.Instance.currentLineFinish();
            }
        }

        public void stopDialogue()
        {
            StopAllCoroutines();
            typing = false;
        }

        public void hide()
        {
            stopDialogue();
            gameObject.SetActive(false);
        }
    }
}
