/*
 * Every half second, either zeroes the muscleWeight of each AIBrain's puppetMaster in the scene
 * or, while an assembly whose name starts with "LabFusion" is loaded, puts back the weights saved
 * before zeroing. Saved weights live in a map keyed by the puppetMaster's instance id, filled by
 * the apply pass and emptied by the restore pass. A message is logged once each time the Fusion
 * check turns true.
 */
using System;
using MelonLoader;
using UnityEngine;
using Il2CppSLZ.Marrow.AI;

namespace EuphRagdolls
{
    public sealed class NpcRagdollMod : MelonMod
    {
        /// <summary>
        /// Starts at zero so the first update scans at once.
        /// </summary>
        private float _nextScanTime = 0f;
        /// <summary>
        /// Remembers the last check's result so the log line fires only on a false-to-true change.
        /// </summary>
        private bool _fusionWasActive = false;
        private readonly System.Collections.Generic.Dictionary<int, float> _originalMuscleWeights = new System.Collections.Generic.Dictionary<int, float>();

        public override void OnUpdate()
        {
            if (Time.time < _nextScanTime) return;
            // A scan at Time.time 10.2 sets the next one for 10.7, and updates before then return
            // early.
            _nextScanTime = Time.time + 0.5f;

            bool fusionActive = IsFusionLoaded();
            if (fusionActive)
            {
                RestoreAllNpcWeights();
                if (!_fusionWasActive)
                    LoggerInstance.Msg("Fusion detected; NPC ragdoll behavior paused.");
                _fusionWasActive = true;
                return;
            }
            else
            {
                _fusionWasActive = false;
                ApplyRagdollToNpcs();
            }
        }

        private void ApplyRagdollToNpcs()
        {
            var brains = UnityEngine.Object.FindObjectsOfType<AIBrain>();
            if (brains == null) return;

            foreach (var brain in brains)
            {
                if (brain == null || brain.puppetMaster == null) continue;

                var pm = brain.puppetMaster;
                int id = pm.GetInstanceID();
                // Only the first capture is kept, since later scans would otherwise record the 0
                // this method sets.
                if (!_originalMuscleWeights.ContainsKey(id))
                    _originalMuscleWeights[id] = pm.muscleWeight;

                pm.muscleWeight = 0f;
            }
        }

        private void RestoreAllNpcWeights()
        {
            var brains = UnityEngine.Object.FindObjectsOfType<AIBrain>();
            // Once every saved weight is restored the map is empty, so later scans while Fusion is
            // loaded return here.
            if (brains == null || _originalMuscleWeights.Count == 0) return;

            foreach (var brain in brains)
            {
                if (brain == null || brain.puppetMaster == null) continue;

                var pm = brain.puppetMaster;
                int id = pm.GetInstanceID();
                // Taking each entry out as it is restored lets the next apply capture fresh values,
                // and keeps characters not found in this scan for a later one.
                if (_originalMuscleWeights.Remove(id, out float original))
                    pm.muscleWeight = original;
            }
        }

        /// <summary>
        /// Case-insensitive prefix match on each loaded assembly's name; names that are null are
        /// skipped.
        /// </summary>
        private static bool IsFusionLoaded()
        {
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < asms.Length; i++)
            {
                var name = asms[i].GetName().Name;
                if (name != null && name.StartsWith("LabFusion", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
