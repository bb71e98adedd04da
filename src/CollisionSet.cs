/*
 * Keeps a list of collidable objects. Each check tests the first Player in the list against the
 * objects after it and resolves at most one overlap per call.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;


namespace GravityGame
{
    class CollisionSet
    {
        private List<ICollidable> collisionSet;

        public static implicit operator List<ICollidable>(CollisionSet target)
        {
            // Returns the same list instance, so any change made through it affects this set.
            return target.ObjectList;
        }

        public CollisionSet()
        {
            this.collisionSet = new List<ICollidable>();
        }

        public void CheckAndResolve(GameTime gameTime, Vector3 playerDisplacement)
        {
            // Example: for [Wall, Player, Box], only Player is tested against Box, and Wall,
            // placed earlier, is never tested. With no Player in the list, the loop ends without
            // effect.
            for (int i = 0; i < collisionSet.Count; i++)
            {
                if (this.collisionSet[i] is Player)
                {
                    for (int j = i + 1; j < this.collisionSet.Count; j++)
                    {
                        BoundingBox a = this.collisionSet[i].CollisionZone;
                        BoundingBox b = this.collisionSet[j].CollisionZone;
                        bool collide = a.Intersects(b);
                        if (collide)
                        {
                            // Only the first intersecting object is resolved, and the method
                            // returns right after it.
                            this.collisionSet[i].ResolveCollisionWith(this.collisionSet[j]);
                            return;
                        }
                    }
                    return;
                }
            }
        }

        public List<ICollidable> ObjectList
        {
            get { return this.collisionSet; }
        }
    }
}
