/*
 * Base for saved component snapshots; subclasses override addOrModifyComponent to write their
 * values back, and the default only logs a warning.
 */
using System;
using UnityEngine;

namespace Assets.Script.LevelSaving
{
    [Serializable]
    public class ICreateComponent
    {

        public virtual void addOrModifyComponent(GameObject gameobject)
        {

            Debug.LogWarning("Modift Component default...");
        }
    }
}
