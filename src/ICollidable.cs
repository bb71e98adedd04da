using Microsoft.Xna.Framework;

namespace GravityGame
{
    /// <summary>
    /// Describes an object that can collide with other collidables
    /// </summary>
    interface ICollidable
    {
        /// <summary>
        /// Describes the location this collidable is at
        /// </summary>
        Vector3 Position
        {
            get;
            set;
        }

        /// <summary>
        /// Describes how the object is hitboxed
        /// </summary>
        BoundingBox CollisionZone
        {
            get;
        }

        /// <summary>
        /// Figures out the overlap vector between this and some other thing
        /// </summary>
        /// <param name="thing">Another thing in the collision set overlapping with the calling thing</param>
        /// <returns>The overlap vector, in the direction of any of the 6 axes</returns>
        Vector3 FindOverlapWith(ICollidable thing);

        /// <summary>
        /// Finds the colliding surface when moving toward another thing
        /// </summary>
        /// <param name="thing">Another thing in the collision set overlapping with the calling thing</param>
        /// <param name="direction">Direction we're trying to go in</param>
        /// <returns>The coordinate axis that we cannot go past, when moving in a given direction</returns>
        Vector3 FindCollidingSurface(ICollidable thing, Vector3 direction);

        /// <summary>
        /// Moves objects out of collision paths, etc
        /// </summary>
        /// <param name="thing">Another thing in the collision set overlapping with the calling thing</param>
        void ResolveCollisionWith(ICollidable thing);
    }
}
