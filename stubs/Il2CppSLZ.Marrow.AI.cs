// Stand-in for the game's NPC AI types: a brain and the puppet master that drives its muscles.
using UnityEngine;

namespace Il2CppSLZ.Marrow.AI
{
    public class AIBrain : Object
    {
        public PuppetMaster puppetMaster;
    }

    public class PuppetMaster : Object
    {
        public float muscleWeight;
    }
}
