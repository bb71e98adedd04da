using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GravityGame
{
    /// <summary>
    /// Describes an object that can respond to some input device
    /// </summary>
    interface IResponder
    {
        /// <summary>
        /// Decribes how the interactable object responds to the mouse's input
        /// </summary>
        /// <param name="time">Describes the time that's passed</param>
        void RespondTo(MouseState state, GameTime time, MouseState lastMouse);

        /// <summary>
        /// Describes how the interactable object responds to the keyboard's input
        /// </summary>
        /// <param name="time">Describes the time that's passed</param>
        void RespondTo(KeyboardState state, GameTime time);

        /// <summary>
        /// Describes how the interactable object responds to an xbox 360 controller's input
        /// </summary>
        /// <param name="time">Describes the time that's passed</param>
        void RespondTo(GamePadState state, GameTime time);
    }
}
