/*
 * Rotates vectors and orientation matrices about an arbitrary axis by an angle given in degrees.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace GravityGame
{
    static class MatrixHelper
    {
        public static Matrix Rotate(Matrix target, Vector3 axis, float degrees)
        {
            // The translation is kept from target. Only the Right, Up and Backward rows are
            // rotated, and Forward follows from Backward.
            Matrix rotated = target;
            rotated.Right = Rotate(rotated.Right, axis, degrees);
            rotated.Up = Rotate(rotated.Up, axis, degrees);
            rotated.Backward = Rotate(rotated.Backward, axis, degrees);

            return rotated;
        }

        public static Vector3 Rotate(Vector3 target, Vector3 axis, float degrees)
        {
            // A zero axis, or a target parallel to the axis (including a zero target), is returned
            // unchanged, since rotation leaves it unchanged anyway.
            if (axis == Vector3.Zero || Vector3.Cross(target, axis) == Vector3.Zero)
            {
                return target;
            }
            //
            // x theta = x * cos(theta) + (x projected onto vector perpendicular to rotation axis) * sin(theta) + (x projected onto vector parallel to rotation axis)
            //
            Vector3 projectParallel = Vector3.Dot(axis, target) / axis.Length() * Vector3.Normalize(axis);
            Vector3 projectPerpendicular, projectPerpendicular2;
            projectPerpendicular = target - projectParallel;
            // Crossing the unit axis with the perpendicular part gives a vector of the same length
            // turned 90 degrees. For example, target (1,0,0) with axis (0,1,0) at 90 degrees gives
            // projectPerpendicular2 (0,0,-1), and the result is (0,0,-1).
            projectPerpendicular2 = Vector3.Cross(Vector3.Normalize(axis), projectPerpendicular);

            return projectPerpendicular * (float)Math.Cos(degrees * Math.PI / 180) +
                   projectPerpendicular2 * (float)Math.Sin(degrees * Math.PI / 180) +
                   projectParallel;
        }
    }
}
