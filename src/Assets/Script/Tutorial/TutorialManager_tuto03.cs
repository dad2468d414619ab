/*
 * Runs the third tutorial level in two steps. step1 holds the camera at a set position, stops the
 * elder's trail, freezes the player and opens dialogue 0 with the in-game UI hidden. When dialogue
 * 0 ends, step2 frees the camera, hides the plateform, starts the level and shows the UI. Level
 * calls reset on this manager and the elder to go back to step1.
 */
using Assets.Script.Dialogue;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Tutorial
{
    public class TutorialManager_tuto03 : MonoBehaviour, IReset
    {
        public Player player;
        public Elder elder;
        public Step1Info step1Info;
        public Step2Info step2Info;

        [Serializable]
        public class Step1Info
        {
            public Vector2 positionCamera;
        }

        [Serializable]
        public class Step2Info
        {
            public GameObject plateform;
        }

        // Use this for initialization
        public void Start()
        {
            if (player == null)
            {
                player = Player.instance;
            }
            Level.getInstance().toReset.Add(elder);
            Level.getInstance().setPlayer(player);
            // Registering in toReset makes Level call reset here when the level restarts.
            Level.getInstance().toReset.Add(this);
            Level.getInstance().isTutorial = true;
            init();
            step1();
        }

        #region init
        public void init()
        {
            DialogueSystem.Instance.OnDialogueFinish += dialogueEnded;
        }

        public void dialogueEnded(DialogueData dialogueData)
        {
            switch (dialogueData.id)
            {
                // Any dialogue id other than 0 leaves the tutorial where it is.
                case 0: step2(); break;
            }
        }
        #endregion init
        #region steps

        public void step1()
        {
            Level.getInstance().lockCamera(step1Info.positionCamera);
            // Runs on every pass through step1, including the one made from reset.
            elder.trailParticle.Stop();
            Player.instance.PlayBoneAnimation(Player.PLAYER_ANIMATION_IDLE);
            Player.instance.wait();
            Level.getInstance().pauseTutorial();
            UI_GameController.getInstance().UI_InGame.hide();
            DialogueSystem.Instance.startDialogue(0);
        }

        public void step2()
        {
            Level.getInstance().unlockCamera();
            // Deactivated here and reactivated by cleanStep2 on reset.
            step2Info.plateform.SetActive(false);
            player.PlayBoneAnimation(Player.PLAYER_ANIMATION_FLY);
            Level.getInstance().StartLevel();
            UI_GameController.getInstance().show();
        }
        #endregion steps

        public IEnumerator hideController()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            UI_GameController.getInstance().UI_InGame.hide();
        }

        #region reset
        public void reset()
        {
            elder.trailParticle.Stop();
            player.wait();
            step1();
            // Placed after step1 so that coroutines from the earlier run are stopped;
            // hideController is started again afterwards to hide the UI two frames later.
            StopAllCoroutines();
            cleanStep2();
            StartCoroutine(hideController());
        }

        public void cleanStep2()
        {
            step2Info.plateform.SetActive(true);
        }
        #endregion reset

    }
}
