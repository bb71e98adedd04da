/*
 * Declares a contract for objects that draw themselves to a graphics device.
 */
using Microsoft.Xna.Framework.Graphics;

namespace GravityGame
{
    interface IRenderable
    {
        void Render(GraphicsDevice graphicsDevice);
    }
}
