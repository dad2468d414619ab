/*
 * Drives the first tutorial level as a chain of steps, each started by the end of a dialogue.
 * step1 freezes the player, locks the camera and opens dialogue 0. Its end runs step2Routine,
 * which slides hooks down, replays the elder's recorded flight, slides them back up and opens
 * dialogue 1. That dialogue's end calls step3, which starts the level and waits for enough gems
 * before dialogue 2, whose end wins the level. The skip button jumps straight to step3, and Level
 * calls reset to replay everything from step1.
 */
using Assets.Script.Dialogue;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Tutorial
{
    public class TutorialManager_tuto01 : MonoBehaviour, IReset
    {
        public Player player;
        public Elder elder;
        public GameObject effectButton_prefab;
        /// <summary>
        /// Created once in step3 and reused after that; it sits under the jump button rather than
        /// under this object, so OnDestroy destroys it explicitly.
        /// </summary>
        public GameObject effectButton;
        public GameObject gameobject_buttonSkip;
        public tk2dUIItem buttonSkip;
        public Step2Info step2Info;
        public Step3Info step3Info;
        public Vector2 lockCameraPosition;

        [Serializable]
        public class Step2Info
        {
            /// <summary>
            /// Height above each end position at which a hook appears and to which it returns.
            /// </summary>
            public float yDiff = 5;
            public float time = 4;
            public float waitBeforeNextStep = .5f;
            public List<Vector2> positionHookEnd;
            public GameObject prefabHook;

            [HideInInspector]
            public List<Vector2> positionHookStart;
            [HideInInspector]
            public List<IObject> listHook;

        }

        [Serializable]
        public class Step3Info
        {
            public GameObject plateform;
            public int nbGemNeeded = 20;

        }


        // Use this for initialization
        public void Start()
        {
            if (player == null)
            {
                player = Player.instance;
            }
            // Registering in toReset lets Level call reset on this manager and on the elder when
            // the level restarts.
            Level.getInstance().toReset.Add(this);
            Level.getInstance().toReset.Add(elder);
            Level.getInstance().isTutorial = true;
            init();
            step1();
        }

        /// <summary>
        /// OnDestroy removes these handlers, so the dialogue system and the skip button no longer
        /// call into this object once it is gone.
        /// </summary>
        public void init()
        {
            DialogueSystem.Instance.OnDialogueFinish += dialogueEnded;
            elder.OnRecordEnd += recordElderEnd;
            buttonSkip.OnClick += skipTutorial;
        }

        public void OnDestroy()
        {
            // The first missing reference jumps to the catch, which skips the remaining lines,
            // including destroying effectButton.
            try
            {
                buttonSkip.OnClick -= skipTutorial;
                DialogueSystem.Instance.OnDialogueFinish -= dialogueEnded;
                elder.OnRecordEnd -= recordElderEnd;
                Destroy(effectButton);
            }
            catch (Exception e)
            {
                Debug.LogError("[Tutorial]Can't remove listener");
            }
        }

        private void levelStateChanged(Level level, Level.LevelState newState, Level.LevelState oldState)
        {
            if (newState.Equals(Level.LevelState.RUNNING))
            {

            }
        }

        private void recordElderEnd(Record record)
        {

        }

        public void dialogueEnded(DialogueData dialogueData)
        {
            // Dialogue 0 leads to step2, 1 to step3 and 2 to the level win; any other id does
            // nothing.
            switch (dialogueData.id)
            {
                case 0: step2(); break;
                case 1: step3(); break;
                case 2: endLevel(); break;
            }
        }

        #region steps
        public void step1()
        {
            Player.instance.wait();
            Player.instance.PlayBoneAnimation(Player.PLAYER_ANIMATION_IDLE);
            elder.trailParticle.Stop();
            Time.timeScale = 1;
            DialogueSystem.Instance.startDialogue(0);
            Level.getInstance().pauseTutorial();
            Level.getInstance().lockCamera(lockCameraPosition);
            UI_GameController.getInstance().UI_InGame.hide();
            StartCoroutine(hideController());
        }

        public void step2()
        {
            StartCoroutine(step2Routine());
        }

        public IEnumerator step2Routine()
        {
            // On a replay the hooks from the first run still exist, so they are reactivated by
            // index.
            bool alreadyCreated = step2Info.listHook.Count > 0;
            for(int i = 0; i < step2Info.positionHookEnd.Count; i++)
            {
                Vector2 end = step2Info.positionHookEnd[i];
                // With yDiff 5, an end of (2, 1) gives a start of (2, 6).
                Vector2 start = end + new Vector2(0, step2Info.yDiff);
                step2Info.positionHookStart.Add(start);
                GameObject hook;
                if (alreadyCreated)
                {
                    hook = step2Info.listHook[i].gameObject;
                    hook.SetActive(true);
                }
                else
                {
                    hook = Instantiate(step2Info.prefabHook, start, Quaternion.identity) as GameObject;
                    step2Info.listHook.Add(hook.GetComponent<IObject>());
                    Level.getInstance().addHook(hook.GetComponent<Hook>());
                }
            }
            float timeStarted = Time.time;
            float currentTime = Time.time - timeStarted;
            while(currentTime < step2Info.time)
            {
                currentTime = Time.time - timeStarted;
                // Squaring the ratio makes the slide start slow. With time 4, at 2 seconds the
                // ratio is 0.5, so a hook going from (2, 6) to (2, 1) is a quarter of the way, at
                // (2, 4.75). Vector2.Lerp clamps its factor, so a last frame past the duration
                // still stops at the end.
                float ratio = currentTime / step2Info.time;
                for(int i = 0; i < step2Info.listHook.Count; i++)
                {
                    step2Info.listHook[i].setPosition(Vector2.Lerp(step2Info.positionHookStart[i], step2Info.positionHookEnd[i], ratio*ratio));
                }
                yield return null;
            }
            // Puts every hook on its end position even when the loop never ran, as when time is 0
            // or less.
            for (int i = 0; i < step2Info.listHook.Count; i++)
            {
                step2Info.listHook[i].setPosition(step2Info.positionHookEnd[i]);
            }
            yield return new WaitForSeconds(step2Info.waitBeforeNextStep);
            elder.playRecord(elder.getRecord(0));
            elder.trailParticle.Play();
            yield return new WaitForSeconds(elder.getRecordTime());
            elder.trailParticle.Stop();
            yield return new WaitForSeconds(.2f);
            timeStarted = Time.time;
            currentTime = Time.time - timeStarted;
            while (currentTime < step2Info.time)
            {
                currentTime = Time.time - timeStarted;
                float ratio = currentTime / step2Info.time;
                for (int i = 0; i < step2Info.listHook.Count; i++)
                {
                    step2Info.listHook[i].setPosition(Vector2.Lerp(step2Info.positionHookEnd[i], step2Info.positionHookStart[i], ratio));
                }
                yield return null;
            }
            for (int i = 0; i < step2Info.listHook.Count; i++)
            {
                // Hooks are only deactivated, so a replay can find them again in listHook.
                step2Info.listHook[i].gameObject.SetActive(false);
            }
            DialogueSystem.Instance.startDialogue(1);
        }

        private void skipTutorial()
        {
            // Stops whatever is running first, meaning the open dialogue, the elder's replay and
            // step2Routine, and then goes straight to step3.
            DialogueSystem.Instance.endDialogue();
            elder.StopPlaying();
            StopAllCoroutines();
            step3();
        }

        public void step3()
        {
            step3Info.plateform.SetActive(false);
            Level.getInstance().StartLevel();
            UI_GameController.getInstance().show();
            player.PlayBoneAnimation(Player.PLAYER_ANIMATION_FLY);
            if (effectButton == null)
            {
                effectButton = Instantiate(effectButton_prefab) as GameObject;
            }
            // An object named button_jump must exist; the effect is put at its center, 0.1 in
            // front, with its MoverCircle pivot at that center.
            GameObject go = GameObject.Find("button_jump");
            effectButton.transform.parent = go.transform;
            effectButton.transform.localPosition = new Vector3(0, 0, -.1f);
            effectButton.transform.GetComponent<MoverCircle>().positionPivot = Vector3.zero;
            gameobject_buttonSkip.SetActive(false);
            StartCoroutine(step3Coroutine());
        }

        public IEnumerator step3Coroutine()
        {
            // Checks once per frame until Level's gem count reaches nbGemNeeded, which is 20
            // unless set otherwise.
            while (Level.getInstance().numberGemsCollected < step3Info.nbGemNeeded)
            {
                yield return null;
            }
            Level.getInstance().pauseTutorial();
            DialogueSystem.Instance.startDialogue(2);
        }

        public void endLevel()
        {
            Level.getInstance().WinLevel();
        }

        public void step4()
        {

        }

        public void step5()
        {

        }

        #endregion steps

        #region reset
        /// <summary>
        /// step1 starts hideController, but the StopAllCoroutines call right after it also stops
        /// that coroutine, along with any step2Routine or step3Coroutine still running.
        /// hideController is therefore started again at the end.
        /// </summary>
        public void reset()
        {
            gameobject_buttonSkip.SetActive(true);
            elder.StopPlaying();
            player.wait();
            step1();
            StopAllCoroutines();
            cleanStep2();
            cleanStep3();
            UI_GameController.getInstance().UI_InGame.hide();
            StartCoroutine(hideController());
        }

        public IEnumerator hideController()
        {
            // Waiting for two frames to end means the UI ends up hidden even if something shows it
            // during those frames.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            UI_GameController.getInstance().UI_InGame.hide();
        }

        public void cleanStep3()
        {
            step3Info.plateform.SetActive(true);
        }

        public void cleanStep2()
        {
            try
            {
                // The catch logs and carries on, so a failure here does not stop the rest of
                // reset.
                for (int i = 0; i < step2Info.listHook.Count; i++)
                {
                    step2Info.listHook[i].gameObject.SetActive(false);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("can't clean step2 :" + e);
            }
        }
        #endregion reset

    }
}
