using Paris.Engine;
using Paris.Engine.Messaging;

namespace Paris.Game
{
    /// <summary>
    /// The multiplayer dashboard, drawn over every context outside the editor. Menus hide it where
    /// it does not belong.
    /// </summary>
    public class MultiplayerDash
    {
        public bool Visible { get; set; }

        public void Init()
        {
        }

        public void Reset()
        {
            Visible = true;
        }

        public void Tick(float deltaTime)
        {
        }

        public void Render()
        {
        }

        public void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
        }
    }
}
