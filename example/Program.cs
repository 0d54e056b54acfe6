// Plays the host's part: one NPC per weight on the command line ("-" for none), four frames half a second apart.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using EuphRagdolls;
using Il2CppSLZ.Marrow.AI;
using UnityEngine;

var brains = args.Where(weight => weight != "--fusion").Select(weight => new AIBrain
{
    puppetMaster = weight == "-" ? null : new PuppetMaster { muscleWeight = float.Parse(weight, CultureInfo.InvariantCulture) }
}).ToList();
var mod = new NpcRagdollMod();
for (int frame = 0; frame < 4; frame++)
{
    Time.time = frame * 0.5f;
    if (frame == 2 && args.Contains("--fusion"))
        AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("LabFusion"), AssemblyBuilderAccess.Run);
    mod.OnUpdate();
    Console.WriteLine($"{Time.time}s: " + string.Join(" ", brains.Select(brain => brain.puppetMaster?.muscleWeight.ToString() ?? "-")));
}
