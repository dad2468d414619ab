/*
 * The effects a hook shows and the sounds it plays when it is hooked, released or out of range.
 */
using System;
using UnityEngine;

namespace Assets.Script.Item
{
    [Serializable]
    public class EffectPrefab
    {
        public ParticleSystem effect_hook_activate_prefab;
        public GameObject effect_hook_outOfRange_prefab;
        public AudioClip sound_hook_success;
        public AudioClip sound_hook_release;
        public AudioClip sound_hook_out_of_range;
    }
}
