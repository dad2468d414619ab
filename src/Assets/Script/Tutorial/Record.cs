/*
 * Holds one recorded flight as a ScriptableObject asset. infos gets a time-stamped player position
 * on every call. infoState gets an entry only when the player grabs or releases a hook, so a
 * replay can tell the hook state at any time. recordInfoStart must run first, because it writes
 * the opening state that recordInfo compares against.
 */
using UnityEngine;
using System;
using SmoothMoves;
using System.Collections.Generic;

namespace Assets.Script.Tutorial
{
    public class Record :  ScriptableObject
    {
        public float startingTime;
        public List<Hook> hooks;
        public List<InfoPosition> infos = new List<InfoPosition>();
        public List<StatePlayerRecord> infoState = new List<StatePlayerRecord>();
        public float defaultZ;

        internal void recordInfo(float time, Player player)
        {
            infos.Add(new InfoPosition(time, player.getPosition()));
            // Reads the latest state, so infoState must already hold at least one entry before
            // this runs.
            StatePlayerRecord lastState = infoState[infoState.Count -1];
            // An entry is added only on a change: hooked at 1.2s and still hooked at 1.3s adds
            // nothing, and letting go at 1.4s adds (1.4, false).
            if (player.hook == null && lastState.isHook) {
                infoState.Add(new StatePlayerRecord(time, false));
            } else {
                if (player.hook != null && !lastState.isHook) {
                    infoState.Add(new StatePlayerRecord(time, true, player.hook.getPosition()));
                }
            }
        }

        internal void recordInfoStart(float time, Player player)
        {
            // Writes the first sample and always one opening state entry, hooked or not, so later
            // recordInfo calls have something to compare with.
            infos.Add(new InfoPosition(time, player.getPosition()));
            if (player.hook == null)
            {
                infoState.Add(new StatePlayerRecord(time, false));
            }
            else
            {
                if (player.hook != null)
                {
                    infoState.Add(new StatePlayerRecord(time, true, player.hook.getPosition()));
                }
            }
        }
    }

    [Serializable]
    public class StatePlayerRecord
    {
        public StatePlayerRecord(float time, bool hooked)
        {
            this.time = time;
            isHook = hooked;
        }

        public StatePlayerRecord(float time, bool hooked, Vector2 hookPosition)
        {
            this.time = time;
            isHook = hooked;
            positionHook = hookPosition;
        }

        /// <summary>
        /// Time is counted from the start of recording; positionHook stays at its default zero when
        /// isHook is false.
        /// </summary>
        public float time;
        public bool isHook;
        public Vector2 positionHook;
    }

    [Serializable]
    public class InfoPosition
    {

        public InfoPosition(float time, Vector2 playerPosition)
        {
            this.time = time;
            position = playerPosition;
        }

        public float time;
        public Vector2 position;
    }
}
