/*
 * Plays a two-line dialogue through a DialoguePanel whose text mesh and button are added by hand,
 * with the keys "hi" and "bye" localized. Each line is typed out over time. A tap while typing
 * completes the line, a tap on a full line moves to the next, and a tap on the last line raises
 * OnDialogueFinish and hides the panel.
 */
using System.Collections.Generic;
using Assets.Script.Dialogue;
using UnityEngine;
using Xunit;

public class DialogueTests : World
{
    static void Localize(string[] keys, string[] values)
    {
        LocalizationLanguage language = ScriptableObject.CreateInstance<LocalizationLanguage>();
        language.Ids = new List<string>(values);
        LocalizationData data = ScriptableObject.CreateInstance<LocalizationData>();
        data.ids = new List<string>(keys);
        data.localizations = new List<LocalizationLanguage> { language };
        // The one language is linked to Application.systemLanguage, the language the engine
        // reports.
        data.langues = new List<LocalizationData.LanguageLink> { new LocalizationData.LanguageLink(Application.systemLanguage) { data = language } };
        EngineHost.Build(() => new GameObject("Localization").AddComponent<LocalizationManager>().data = data);
    }

    [Fact]
    public void TapsMoveLineByLineAndTheLastRaisesFinish()
    {
        Localize(new[] { "hi", "bye" }, new[] { "Hello there", "Bye" });
        DialogueData dialogue = ScriptableObject.CreateInstance<DialogueData>();
        dialogue.texts = new List<string> { "hi", "bye" };
        DialoguePanel panel = null;
        DialogueSystem system = null;
        EngineHost.Build(() =>
        {
            panel = new GameObject("panel").AddComponent<DialoguePanel>();
            panel.text = panel.gameObject.AddComponent<tk2dTextMesh>();
            panel.button = panel.gameObject.AddComponent<tk2dUIItem>();
            system = new GameObject("dialogue").AddComponent<DialogueSystem>();
            system.dialogPanel = panel;
            system.dialogues = new List<DialogueData> { dialogue };
        });
        DialogueData finished = null;
        system.OnDialogueFinish += d => finished = d;

        EngineHost.Run(0.1f);
        // After 0.1 s only a prefix of the first line is shown.
        Assert.True(panel.text.text.Length < "Hello there".Length && "Hello there".StartsWith(panel.text.text));
        panel.button.SimulateClick();
        Assert.Equal("Hello there", panel.text.text);

        panel.button.SimulateClick();
        // Half a second is enough for the short second line to type out completely.
        EngineHost.Run(0.5f);
        Assert.Equal("Bye", panel.text.text);
        // OnDialogueFinish has not fired while the last line is still showing.
        Assert.Null(finished);

        panel.button.SimulateClick();
        Assert.Same(dialogue, finished);
        Assert.False(panel.gameObject.activeSelf);
    }
}
