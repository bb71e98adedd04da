/*
 * Keeps a first-person view as a world matrix, playerFrame, which mouse input turns and keyboard
 * input slides; its inverse becomes the view when the camera is applied. Gravity lives in the
 * static GravityControl, which this class reads to pick the up axis for turning and to flatten
 * walking onto the plane across gravity. It also writes gravity from the number-pad keys. A saved
 * state pairs the frame with the gravity direction: the start state is captured at construction,
 * F3 saves, F1 and F2 restore, and Home turns the frame so its Down lines up with gravity.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace GravityGame
{
    class UserCamera : Camera, IResponder
    {
        private Matrix boxFrame;
        private Matrix playerFrame;
        private GravityGame.GameState startState;
        private GravityGame.GameState oldState;

        public UserCamera() : base()
        {
            this.boxFrame = Matrix.Identity;
            this.playerFrame = Matrix.Identity;
            // Both states capture the identity frame and whatever gravity direction GravityControl
            // holds when the camera is built.
            this.startState = new GravityGame.GameState();
            this.oldState = new GravityGame.GameState();
            this.oldState.ReferenceFrame = this.PlayerFrame;
            this.oldState.GravityNorm = GravityControl.GravityNorm;
            this.startState = this.oldState;
        }

        public void LoadState(GravityGame.GameState state)
        {
            // Restoring also writes gravity, since gravity is shared through GravityControl rather
            // than held by the camera.
            this.PlayerFrame = state.ReferenceFrame;
            GravityControl.GravityNorm = state.GravityNorm;
        }

        public void SaveState()
        {
            this.oldState.ReferenceFrame = this.PlayerFrame;
            this.oldState.GravityNorm = GravityControl.GravityNorm;
        }

        public Matrix BoxFrame 
        {
            get { return this.boxFrame; }
            set { this.boxFrame = value; }
        }

        public Matrix PlayerFrame
        {
            get { return this.playerFrame; }
            set { this.playerFrame = value; }
        }

        public void CorrectCamera()
        {
            // The angle comes from acos of the dot product divided by both lengths, and the cross
            // product gives the rotation axis.
            float dotProduct = Vector3.Dot(this.playerFrame.Down, GravityControl.GravityVector);
            Vector3 crossProduct = Vector3.Cross(this.playerFrame.Down, GravityControl.GravityVector);
            float angle = (float)Math.Acos(dotProduct / (this.playerFrame.Down.Length() * GravityControl.GravityVector.Length()));
            Vector3 axis;
            // When Down points exactly opposite gravity, the cross product is zero, so Forward
            // serves as the axis for the half turn.
            if (crossProduct == Vector3.Zero && dotProduct < 0)
            {
                axis = this.playerFrame.Forward;
            }
            else
            {
                axis = crossProduct;
            }
            // MatrixHelper.Rotate is given degrees here, hence the conversion from radians.
            this.playerFrame = MatrixHelper.Rotate(this.playerFrame, axis, angle * 180 / (float)Math.PI);
        }

        public void RespondTo(MouseState state, GameTime time, MouseState lastMouse)
        {
            float deltaX, deltaY;
            // Pixel deltas are scaled by 0.2 and by elapsed seconds to give radians: a 50-pixel
            // move in a 1/60 s frame gives 50 × 0.2 / 60 ≈ 0.167 rad, about 9.5 degrees.
            float timeDelta = (float)time.ElapsedGameTime.TotalSeconds;

            deltaX = state.X - lastMouse.X;
            deltaY = state.Y - lastMouse.Y;
            float xAngle = 0;
            float yAngle = 0;

            xAngle -= deltaY * .2f * timeDelta;
            yAngle -= deltaX * .2f * timeDelta;

            // The clamp bounds only this frame's pitch change, not the accumulated pitch.
            xAngle = MathHelper.Clamp(xAngle, MathHelper.ToRadians(-89.9f), MathHelper.ToRadians(89.9f));
            // Yaw turns about -gravity, which is the current up. Pitch is multiplied on the left,
            // so under XNA's row-vector order it acts in the frame's own axes.
            this.playerFrame = Matrix.CreateRotationX(xAngle) * MatrixHelper.Rotate(this.playerFrame, -GravityControl.GravityVector, yAngle * 180 / (float)Math.PI);
        }

        public void RespondTo(KeyboardState state, GameTime time)
        {
            const float VELOCITY = 0.1f;
            Vector3 movement = Vector3.Zero;
            Vector3 tempMovement;
            // -- Move by keyboard --
            //  W - move forward
            //  A - move left
            //  S - move backward
            //  D - move right


            Vector3 gravity = GravityControl.GravityVector;

            // Each key adds a 0.1 step with its component along gravity removed, v - (v·g/|g|) ĝ,
            // so walking stays level. With gravity (0,-1,0) and a forward step (0,0.05,-0.08), the
            // dot product is -0.05 and the subtraction leaves (0,0,-0.08). Opposite keys cancel.
            // The gravity vector is read before the number-pad keys below, so a change made this
            // frame affects movement only from the next frame.
            if (state.IsKeyDown(Keys.W))
            {
                tempMovement = this.playerFrame.Forward * VELOCITY;
                tempMovement -= Vector3.Dot(tempMovement, gravity) / gravity.Length() * Vector3.Normalize(gravity);
                movement += tempMovement;
            }
            if (state.IsKeyDown(Keys.S))
            {
                tempMovement = this.playerFrame.Backward * VELOCITY;
                tempMovement -= Vector3.Dot(tempMovement, gravity) / gravity.Length() * Vector3.Normalize(gravity);
                movement += tempMovement; 
            }
            if (state.IsKeyDown(Keys.D))
            {
                tempMovement = this.playerFrame.Right * VELOCITY;
                tempMovement -= Vector3.Dot(tempMovement, gravity) / gravity.Length() * Vector3.Normalize(gravity);
                movement += tempMovement; 
            }
            if (state.IsKeyDown(Keys.A))
            {
                tempMovement = this.playerFrame.Left * VELOCITY;
                tempMovement -= Vector3.Dot(tempMovement, gravity) / gravity.Length() * Vector3.Normalize(gravity);
                movement += tempMovement; 
            }
            // Change the direction of gravity
            if (state.IsKeyDown(Keys.NumPad0))
            {
                // When several of these keys are held, the last one checked wins, so NumPad5
                // overrides the rest.
                GravityControl.GravityNorm = Vector3.Forward;
            }
            if (state.IsKeyDown(Keys.NumPad1))
            {
                GravityControl.GravityNorm = Vector3.Backward;
            }
            if (state.IsKeyDown(Keys.NumPad2))
            {
                GravityControl.GravityNorm = Vector3.Left;
            }
            if (state.IsKeyDown(Keys.NumPad3))
            {
                GravityControl.GravityNorm = Vector3.Right;
            }
            if (state.IsKeyDown(Keys.NumPad4))
            {
                GravityControl.GravityNorm = Vector3.Down;
            }
            if (state.IsKeyDown(Keys.NumPad5))
            {
                GravityControl.GravityNorm = Vector3.Up;
            }
            // These checks run every frame the key is held, so F3 saves repeatedly, and F1 or F2
            // keep restoring until the key is released.
            if (state.IsKeyDown(Keys.F1))
            {
                this.LoadState(this.startState);
            }
            if (state.IsKeyDown(Keys.F2))
            {
                this.LoadState(this.oldState);
            }
            if (state.IsKeyDown(Keys.F3))
            {
                this.SaveState();
            }
            if (state.IsKeyDown(Keys.Home))
            {
                this.CorrectCamera();
            }
            // The translation is applied last, after any reload or correction. It is multiplied on
            // the right, so it moves the frame in world space.
            this.playerFrame *= Matrix.CreateTranslation(movement);
        }

        public void RespondTo(GamePadState state, GameTime time)
        {
            // Game pad input is ignored.
            return;
        }

        public override void UseWith(BasicEffect basicEffect)
        {
            // The view is the inverse of the camera's world frame and is set before the base call
            // so the current frame is used.
            this.View = Matrix.Invert(this.playerFrame);
            base.UseWith(basicEffect);
        }
    }
}
