/*
 * Holds a view matrix, starting at identity, and hands it to a BasicEffect for drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace GravityGame
{
    class Camera
    {
        private Matrix view;
    
        public Camera()
        {
            this.view = Matrix.Identity;
        }

        public void MatchPOV(Matrix referenceFrame)
        {
            // Inverting an object's world transform gives a view that looks out from that object's
            // position and orientation.
            this.view = Matrix.Invert(referenceFrame);
        }

        public Matrix View
        {
            get { return this.view; }
            set { this.view = value; }
        }

        public virtual void UseWith(BasicEffect basicEffect)
        {
            basicEffect.View = this.view;
        }
    }
}
