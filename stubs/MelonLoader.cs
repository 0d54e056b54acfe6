// Stand-in for the MelonLoader mod loader: the base class whose OnUpdate it calls once a frame, and its console log.
using System;

namespace MelonLoader
{
    public abstract class MelonMod
    {
        public MelonLogger LoggerInstance { get; } = new MelonLogger();

        public virtual void OnUpdate()
        {
        }
    }

    public sealed class MelonLogger
    {
        public void Msg(string text)
        {
            Console.WriteLine(text);
        }
    }
}
