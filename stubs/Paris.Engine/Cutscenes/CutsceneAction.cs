// Stand-in for the game engine: one action of a cutscene. The cutscene starts it on its cast member;
// it is done once started unless a derived action says otherwise.
using System;

namespace Paris.Engine.Cutscenes
{
    public class CutsceneAction
    {
        /// <summary>The action's name as the editor shows it.</summary>
        public virtual string UIDisplay { get { return GetType().Name; } }

        /// <summary>Whether the cutscene waits for this action to be done before the next one.</summary>
        public bool IsBlocking { get; set; }

        /// <summary>The Id of the cast member the action acts on.</summary>
        public Guid Cast { get; set; }

        public bool IsStarted { get; private set; }

        public virtual bool IsDone { get { return IsStarted; } }

        public virtual void Start(CutsceneCast cast, bool fastforward = false)
        {
            IsStarted = true;
        }
    }
}
