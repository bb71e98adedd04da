using Microsoft.Xna.Framework;

namespace GravityGame
{
    /// <summary>
    /// Describes an object that can be changed through time
    /// </summary>
    interface ITimeable
    {
        /// <summary>
        /// Updates the game state according to events and time that's passed
        /// </summary>
        /// <param name="gameTime">Current game time</param>
        void Update(GameTime gameTime);
    }
}
