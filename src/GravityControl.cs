using System;
using Microsoft.Xna.Framework;

namespace GravityGame
{
    /// <summary>
    /// A static class containing knowledge of the force constant of gravity in the game, and how to manipulate it
    /// </summary>
    static class GravityControl
    {
        // Public data
        /// <summary>
        /// Normalized vector denoting the direction of the force of gravity
        /// </summary>
        public static Vector3 GravityNorm
        {
            get 
            {
                return gravNorm;
            }
            set 
            {
                // Normalizing keeps GravityVector's length at gravPower; a zero vector would give
                // NaN components.
                gravNorm = Vector3.Normalize(value);
            }
        }

        /// <summary>
        /// Vector denoting the direction and force of gravity
        /// </summary>
        public static Vector3 GravityVector
        {
            get 
            {
                return gravNorm * gravPower;
            }
        }

        // Local data
        static GravityControl()
        {
            // Defaults to straight down at 0.5 units per call to Player.Update.
            gravPower = 0.5f;
            gravNorm = Vector3.Down;
        }

        static readonly float gravPower;
        static Vector3 gravNorm;
    }
}
