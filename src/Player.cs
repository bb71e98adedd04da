using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GravityGame
{
    /// <summary>
    /// Describes a player in the world, including collision with objects in the world, and the camera that views the world around them
    /// </summary>
    class Player : ICollidable, ITimeable
    {

        /// <summary>
        /// Initializes the default player
        /// </summary>
        public Player()
        {
            // The player keeps no position of its own; Position reads and writes the translation
            // of the camera's PlayerFrame.
            camera = new UserCamera();
            // Local box of half-size 1 around the player's position; at (0, 2, 1.5) CollisionZone
            // spans (-1, 1, 0.5) to (1, 3, 2.5).
            collisionZone = new BoundingBox(
                new Vector3(-1, -1, -1),
                new Vector3(1, 1, 1));
        }

        /// <summary>
        /// Describes the camera that follows the player
        /// </summary>
        public UserCamera Camera
        {
            get { return camera; }
        }

        /// <summary>
        /// Describes the player's current world location
        /// </summary>
        public Vector3 Position 
        {
            get
            {
                return camera.PlayerFrame.Translation;
            }

            set
            {
                // Matrix is a struct, so the frame is copied, changed and written back; changing
                // the property's result in place would not compile.
                Matrix newCameraFrame = camera.PlayerFrame;
                newCameraFrame.Translation = value;
                camera.PlayerFrame = newCameraFrame;
            }
        }

        /// <summary>
        /// Describes the player's collision dimensions in the collision system
        /// </summary>
        public BoundingBox CollisionZone
        {
            get
            {
                BoundingBox zone = collisionZone;
                zone.Min += Position;
                zone.Max += Position;
                return zone;
            }
        }

        /// <summary>
        /// Shows the overlap vector between this (the player) and some object
        /// </summary>
        /// <param name="thing">An object in the collision set that overlaps with the calling object</param>
        /// <returns>A pure vector, up, down, left, right, etc</returns>
        public Vector3 FindOverlapWith(ICollidable thing)
        {
            // Get bounding boxes for self and thing
            BoundingBox playerHitbox = CollisionZone;

            BoundingBox objectBounds = thing.CollisionZone;

            // Get playing field and seek out boundary
            //    CHECK FIRST DELTA FROM THIS'S POSITION
            //    FIND EDGE OF PLAYER, GET DELTA
            //    FIND EDGE OF THING, GET DELTA
            //    COMBINE
            Vector3 outVec = Vector3.Zero;
            float delta1, delta2;

            Vector3 playerPosition = Position;
            Vector3 thingPosition = thing.Position;

            // delta1 and delta2 are the distances from each centre to its max edge, so this
            // assumes boxes centred on their positions.
            delta1 = playerHitbox.Max.X - playerPosition.X;
            delta2 = objectBounds.Max.X - thingPosition.X;
            // Overlap is the near edge of one box minus the near edge of the other: player X 0,
            // thing X 1.5, both half-size 1, gives 1 - 0.5 = 0.5; negative means a gap.
            if (thingPosition.X - playerPosition.X > 0)
                outVec.X = (playerPosition.X + delta1) - (thingPosition.X - delta2);
            else
                outVec.X = (thingPosition.X + delta2) - (playerPosition.X - delta1);

            delta1 = playerHitbox.Max.Y - playerPosition.Y;
            delta2 = objectBounds.Max.Y - thingPosition.Y;
            if (thingPosition.Y - playerPosition.Y > 0)
                outVec.Y = (playerPosition.Y + delta1) - (thingPosition.Y - delta2);
            else
                outVec.Y = (thingPosition.Y + delta2) - (playerPosition.Y - delta1);

            delta1 = playerHitbox.Max.Z - playerPosition.Z;
            delta2 = objectBounds.Max.Z - thingPosition.Z;
            if (thingPosition.Z - playerPosition.Z > 0)
                outVec.Z = (playerPosition.Z + delta1) - (thingPosition.Z - delta2);
            else
                outVec.Z = (thingPosition.Z + delta2) - (playerPosition.Z - delta1);

            return outVec;
        }

        /// <summary>
        /// Determines how the game should resolve a collision with an object by manipulating the player vector
        /// </summary>
        /// <param name="thing">The colliding body in the collision set</param>
        public void ResolveCollisionWith(ICollidable thing)
        {
            // Only BasicBox objects move the player; any other collidable is ignored.
            if (thing is BasicBox)
            {
                BasicBox box = (BasicBox)thing;
                Vector3 outVector = Vector3.Zero;
                // A box pushes back only when its colour matches the current gravity direction,
                // compared by exact vector equality; Down with Blue sets the player's bottom onto
                // the box's top.
                Vector3 gravity = GravityControl.GravityNorm;

                // Colorful maze
                if (gravity == Vector3.Down && box.Color == Color.Blue)
                    outVector.Y = thing.CollisionZone.Max.Y - CollisionZone.Min.Y;
                else if (gravity == Vector3.Up && box.Color == Color.Green)
                    outVector.Y = thing.CollisionZone.Min.Y - CollisionZone.Max.Y;
                else if (gravity == Vector3.Left && box.Color == Color.Cyan)
                    outVector.X = thing.CollisionZone.Max.X - CollisionZone.Min.X;
                else if (gravity == Vector3.Right && box.Color == Color.Red)
                    outVector.X = thing.CollisionZone.Min.X - CollisionZone.Max.X;
                else if (gravity == Vector3.Forward && box.Color == Color.Yellow)
                    outVector.Z = thing.CollisionZone.Max.Z - CollisionZone.Min.Z;
                else if (gravity == Vector3.Backward && box.Color == Color.Magenta)
                    outVector.Z = thing.CollisionZone.Min.Z - CollisionZone.Max.Z;

                Position += outVector;
            }
        }

        /// <summary>
        /// Finds the colliding surface of an object, when moving in a given direction
        /// </summary>
        /// <param name="thing">An object in the collision system</param>
        /// <param name="direction">Direction we want to go</param>
        /// <returns>A direction vector pointing to on of the 6 surfaces</returns>
        public Vector3 FindCollidingSurface(ICollidable thing, Vector3 direction)
        {
            // Player bounds
            BoundingBox playerHitbox = CollisionZone;

            // Object bounds
            BoundingBox objectBounds = thing.CollisionZone;

            // The surface is sought along the reverse of the movement.
            Vector3 probableDirection = -1f * direction;

            // Calculate the distance (based on known variance in a direction) to each surface of the player bounding box
            // 3 includes: rear surface, "right" surface, "top" surface

            // Each component of forwardAmounts should have an intercept at or around the player
            // rear surface
            // "right" surface
            // "top" surface
            float[] forwardAmounts = new float[]
            {
                -1, // x: player min against object max, or player max against object min
                -1, // y: player min against object max, or player max against object min
                -1  // z: player min against object max, or player max against object min
            };

            // Sign of the resulting surface on each axis
            Vector3 flipVector = new Vector3(1f, 1f, 1f);

            // Account for each dimension
            if (probableDirection.X != 0)
            {
                // Each entry is the gap to the facing surface divided by the movement on that
                // axis; axes without movement keep -1 and cannot win the search below, though X is
                // the fallback.
                if (probableDirection.X > 0) // player front = object back
                    forwardAmounts[0] = (objectBounds.Max.X - playerHitbox.Min.X) / probableDirection.X;
                else // player back = object front 
                {
                    forwardAmounts[0] = (objectBounds.Min.X - playerHitbox.Max.X) / probableDirection.X;
                    // flipVector records a negative reverse direction so the returned normal
                    // points to the matching side.
                    flipVector.X = -1;
                }
            }

            if (probableDirection.Y != 0)
            {
                if (probableDirection.Y > 0) // player top = object bottom
                    forwardAmounts[1] = (objectBounds.Max.Y - playerHitbox.Min.Y) / probableDirection.Y;
                else // player bottom = object top
                {
                    forwardAmounts[1] = (objectBounds.Min.Y - playerHitbox.Max.Y) / probableDirection.Y;
                    flipVector.Y = -1;
                }
            }

            if (probableDirection.Z != 0)
            {
                if (probableDirection.Z > 0) // player right = object left
                    forwardAmounts[2] = (objectBounds.Max.Z - playerHitbox.Min.Z) / probableDirection.Z;
                else // player left = object right 
                {
                    forwardAmounts[2] = (objectBounds.Min.Z - playerHitbox.Max.Z) / probableDirection.Z;
                    flipVector.Z = -1;
                }
            }

            // Square stuff
            float currBest = (forwardAmounts[0] * forwardAmounts[0]) +
                              (forwardAmounts[1] * forwardAmounts[1]) +
                              (forwardAmounts[2] * forwardAmounts[2]);

            // Seek best
            int currComponent = 0;
            // If no ratio is positive and below the starting sum of squares, currIndex stays 0 and
            // the X surface is returned.
            int currIndex = 0;
            for (currComponent = 0; currComponent < forwardAmounts.Length; currComponent++)
            {
                // The smallest positive ratio wins; on ties the lower axis is kept.
                if (forwardAmounts[currComponent] > 0 && forwardAmounts[currComponent] < currBest)
                {
                    currBest = forwardAmounts[currComponent];
                    currIndex = currComponent;
                }
            }

            // Standard coordinate axes
            if (currIndex == 0)
                return new Vector3(flipVector.X * 1f, 0, 0);
            else if (currIndex == 1)
                return new Vector3(0, flipVector.Y * 1f, 0);
            else
                return new Vector3(0, 0, flipVector.Z * 1f);
        }

        /// <summary>
        /// Alters an object in the world
        /// </summary>
        /// <param name="gameTime">Provides a high precision timing info.</param>
        public void Update(GameTime gameTime)
        {
            // Moves by the full gravity vector on each call; gameTime is not used, so the fall
            // speed follows the call rate.
            Position += GravityControl.GravityVector;
        }


        // Array of vars
        UserCamera camera;
        BoundingBox collisionZone;
    }
}
