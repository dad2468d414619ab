using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
namespace Assets.Script.Dialogue{


	public class DialogueSystem : MonoBehaviour {

		public enum StateDialogue
		{
				NOT_RUNNING,
				READING,
				WAITING,
				FINISH
		}



		public static DialogueSystem Instance;

		//permet d'afficher le dialogue
		public DialoguePanel dialogPanel;


		//les dialogues
		public int currentIndiceDialogue =0;
		public List<DialogueData> dialogues;
		public DialogueData currentDialogue;

		//le temps entre l'affichage de chaque lettre
		public float timeBetweenLetter=0.02f;
		//Event

		public event Action<DialogueData> OnDialogueFinish;

		public void Awake ()
		{
				Instance = this;
		}

		public void initDialoguePanel ()
		{
				this.dialogPanel.init();
		}

		public void Start(){
			this.initDialoguePanel();
			this.startReading();
		}

		/// <summary>
		/// commence le premeir dialogue de la liste
		/// </summary>
		public void startReading(){
			if(this.dialogues.Count<1){
				Debug.LogError("Dialogue is empty!!! ");
				return;
			}
			//on recupere le premier dialogue
			this.currentDialogue = this.dialogues[currentIndiceDialogue];
			//on met son entrée a 0;
			this.currentDialogue.currentLine = 0;
			//on lit le dialogue
			this.read(LocalizationManager.getInstance().getValue(this.currentDialogue.getCurrentKey()));
		}

		private void read (string text)
		{
			this.dialogPanel.readString (text);
		}

		public void nextLine()
		{
				if(currentDialogue.hasNextLine())
						this.readNextLine();
				else
				{
						if(this.OnDialogueFinish != null)
								this.OnDialogueFinish(this.currentDialogue);
						this.hidePanel();
				}

		}

		

		private void hidePanel(){
			dialogPanel.hide();
		}

		public void endDialogue ()
		{
				dialogPanel.stopDialogue ();
				this.dialogPanel.hide();
		}

		private void readNextLine(){

				string text = LocalizationManager.getInstance().getValue(this.currentDialogue.NextLine());
				this.read(text);

		}

		/// <summary>
		/// Lit la ligne de dialogue
		/// </summary>
		public IEnumerator StartReadingRoutine()
		{
				yield return new WaitForSeconds(this.timeBetweenLetter);
		}

		internal void currentLineFinish ()
		{
				nextLine();

		}
		
		internal void startDialogue (int indice)
		{
			this.currentIndiceDialogue = indice;
			this.currentDialogue = this.dialogues[currentIndiceDialogue];
			//on met son entrée a 0;
			this.currentDialogue.currentLine = 0;
			//on lit le dialogue
			this.read(LocalizationManager.getInstance().getValue(this.currentDialogue.getCurrentKey()));
		}
	}
}
