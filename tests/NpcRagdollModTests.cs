/*
 * Runs the NPC ragdoll mod over several frames. Muscle weights drop to zero and are reapplied on a
 * half-second beat. Once a Fusion assembly loads, each NPC gets its original weight back.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using EuphRagdolls;
using Il2CppSLZ.Marrow.AI;
using UnityEngine;
using Xunit;

public class NpcRagdollModTests
{
    [Fact]
    public void RagdollsNpcsThenRestoresThemWhileFusionIsLoaded()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        var first = new AIBrain { puppetMaster = new PuppetMaster { muscleWeight = 1f } };
        var second = new AIBrain { puppetMaster = new PuppetMaster { muscleWeight = 0.6f } };
        // A brain with no puppet master, which the mod must skip without failing.
        new AIBrain();
        var mod = new NpcRagdollMod();

        mod.OnUpdate();
        Assert.Equal(0f, first.puppetMaster.muscleWeight);
        Assert.Equal(0f, second.puppetMaster.muscleWeight);
        first.puppetMaster.muscleWeight = 0.8f;
        Time.time = 0.4f;
        // At 0.4 s the 0.8 survives, so zeroing is not repeated every frame.
        mod.OnUpdate();
        Assert.Equal(0.8f, first.puppetMaster.muscleWeight);
        Time.time = 0.5f;
        mod.OnUpdate();
        Assert.Equal(0f, first.puppetMaster.muscleWeight);

        AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("labfusion.Core"), AssemblyBuilderAccess.Run);
        // This NPC is out of the scene when the restore happens, so the 1.5 s check shows its 0.6
        // is still restored later.
        UnityEngine.Object.Scene.Remove(second);
        Time.time = 1f;
        mod.OnUpdate();
        Assert.Equal(1f, first.puppetMaster.muscleWeight);
        UnityEngine.Object.Scene.Add(second);
        Time.time = 1.5f;
        mod.OnUpdate();
        Assert.Equal(0.6f, second.puppetMaster.muscleWeight);
        // One piece after the first split means exactly one pause message.
        Assert.Single(log.ToString().Split("Fusion detected; NPC ragdoll behavior paused.")[1..]);
    }
}
