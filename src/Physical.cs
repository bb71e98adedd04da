/*
 * Models a body with a reference frame, velocity, mass and accumulated force, and Advance
 * integrates them each frame. The gravity direction is static and shared by all instances,
 * defaulting to straight down. Gravity is reset as the starting force after every step, and
 * ApplyForce adds further force that lasts for one Advance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace GravityGame
{
    class Physical
    {
        private readonly static float GravitationalIntensity = 9.8f;
        private static bool gravityOn;
        private static Vector3 gravNorm;
        private Matrix referenceFrame;
        private Vector3 velocity;
        private float mass;
        private Vector3 netForce;
        private BoundingSphere collisionZone;

        public static bool GravityOn
        {
            get { return Physical.gravityOn; }
            set { Physical.gravityOn = value; }
        }

        public static Vector3 GravityNorm
        {
            get { return Physical.gravNorm; }
            set { Physical.gravNorm = value; }
        }

        public static Vector3 GravityVector
        {
            // With the default Down direction this is (0,-9.8,0). A GravityNorm that is not of
            // unit length scales the result.
            get { return Physical.gravNorm * GravitationalIntensity; }
        }

        static Physical()
        {
            Physical.gravNorm = Vector3.Down;
        }

        public Physical()
        {
            this.referenceFrame = Matrix.Identity;
            this.velocity = Vector3.Zero;
            this.mass = 1;
            this.netForce = Vector3.Zero;
            this.collisionZone = new BoundingSphere(Vector3.Zero, 4.0f);
        }

        public BoundingSphere CollisionZone
        {
            get { return collisionZone; }
            set { this.collisionZone = value; }
        }

        public void ApplyForce(Vector3 force)
        {
            this.netForce += force;
        }

        public void CollideWith(Physical thing)
        {
            float aX = this.referenceFrame.Translation.X;
            float aY = this.referenceFrame.Translation.Y;
            float aZ = this.referenceFrame.Translation.Z;
            float bX = thing.referenceFrame.Translation.X;
            float bY = thing.referenceFrame.Translation.Y;
            float bZ = thing.referenceFrame.Translation.Z;
            float v1X = this.velocity.X;
            float v1Y = this.velocity.Y;
            float v1Z = this.velocity.Z;
            float v2X = thing.velocity.X;
            float v2Y = thing.velocity.Y;
            float v2Z = thing.velocity.Z;
            float r = this.collisionZone.Radius;
            float R = this.collisionZone.Radius;

            // a is the squared relative speed and b is the dot product of relative position and
            // relative velocity. c is the squared distance between the centres plus (r + R)
            // squared.
            float a = (float)Math.Pow(v1X - v2X, 2) + (float)Math.Pow(v1Y - v2Y, 2) + (float)Math.Pow(v1Z - v2Z, 2);
            float b = (aX - bX) * (v1X - v2X) + (aY - bY) * (v1Y - v2Y) + (aZ - bZ) * (v1Z - v2Z);
            float c = (float)Math.Pow(aX - bX, 2) + (float)Math.Pow(aY - bY, 2) + (float)Math.Pow(aZ - bZ, 2) + (float)Math.Pow(r + R, 2);
            
            // The branches split on the sign of the discriminant. A negative value returns at
            // once, zero gives one time b/(2a), and a positive value gives two times.
            float discriminant = b * b - 4 * a * c;
            if (discriminant < 0)
            {
                return;
            }
            else if (discriminant == 0)
            {
                float changeInTime = b / (2 * a);
                return;
            }
            else
            {
                float changeInTime1 = (b + (float)(Math.Sqrt(discriminant))) / (2 * a);
                float changeInTime2 = (b - (float)(Math.Sqrt(discriminant))) / (2 * a);

                return;
            }
        }

        public void Advance(GameTime gameTime)
        {
            // Milliseconds is the millisecond component of ElapsedGameTime, from 0 to 999, and
            // dividing by 1000 turns it into seconds: a 16 ms frame gives 0.016.
            float deltaT = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            // Position moves with the velocity from before this frame's force is applied.
            this.referenceFrame.Translation += this.velocity * deltaT;
            // Example: from rest, with mass 1 and force (0,-9.8,0), a 0.016 s step gives velocity
            // (0,-0.1568,0), while the position stays unchanged in this step.
            this.velocity += this.netForce * deltaT / this.mass;
            // Resets the accumulated force, so a force added through ApplyForce counts for one
            // step and the next step starts from gravity alone.
            this.netForce = GravityVector;
        }
    }
}
