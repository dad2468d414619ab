/*
 * An empty class in the level editor namespace, with no members.
 */
using UnityEngine;

namespace Assets.Script.LevelEditor{
    public class LevelLoad
    {



    }
}
