/*
 * Runs the second tutorial level in two steps. step1 locks the camera, freezes the player and
 * hides the in-game UI while dialogue 0 plays. When that dialogue finishes, step2 frees the
 * camera, removes the plateform and starts the level. Level calls reset on this manager and on the
 * elder to replay from step1.
 */
using Assets.Script.Dialogue;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Tutorial
{
    public class TutorialManager_tuto02 : MonoBehaviour, IReset
    {
        public Player player;
        public Elder elder;
        public Step1Info step1Info;
        public Step2Info step2Info;


        [Serializable]
        public class Step1Info             {

            public Vector2 positionCamera;

        }

        [Serializable]
        public class Step2Info             {
            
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
            Level.getInstance().toReset.Add(this);
            Level.getInstance().isTutorial = true;
            init();
            step1();
        }

        public void init()
        {
            DialogueSystem.Instance.OnDialogueFinish += dialogueEnded;
        }

        public void dialogueEnded(DialogueData dialogueData)
        {
            // Only dialogue 0 moves the tutorial on; other ids are ignored.
            switch (dialogueData.id)
            {
                case 0: step2(); break;
            }
        }
        #region steps
        public void step1()
        {
            Level.getInstance().lockCamera(step1Info.positionCamera);
            Player.instance.PlayBoneAnimation(Player.PLAYER_ANIMATION_IDLE);
            Player.instance.wait();
            Level.getInstance().pauseTutorial();
            UI_GameController.getInstance().UI_InGame.hide();
            DialogueSystem.Instance.startDialogue(0);
        }

        public void step2()
        {
            Level.getInstance().unlockCamera();
            // cleanStep2 turns the plateform back on when the level is reset.
            step2Info.plateform.SetActive(false);
            player.PlayBoneAnimation(Player.PLAYER_ANIMATION_FLY);
            UI_GameController.getInstance().show();
            Level.getInstance().StartLevel();
        }
        #endregion steps

        public IEnumerator hideController()
        {
            // Waits for two frames to finish, so the hide comes after anything that shows the UI
            // during those frames.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            UI_GameController.getInstance().UI_InGame.hide();
        }

        #region reset
        public void reset()
        {
            // The trail is stopped only when the elder has one assigned.
            if (elder.trailParticle != null)
            {
                elder.trailParticle.Stop();
            }
            player.wait();
            step1();
            // Coming after step1, this stops any coroutine left from the earlier run;
            // hideController is then started again so the UI is hidden once more two frames later.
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
