/*
 * Builds an axis-aligned, single-colored box mesh laid out around the origin and lets it take part
 * in collisions. Each constructor stores the dimensions and color and then calls FinishInit, while
 * Initialize turns those fields into eight colored corners and twelve triangles. The first
 * constructor also takes its collision box from two of those corners. FindOverlapWith measures how
 * far this box and another collidable cross on each axis. The surface and resolution calls act
 * only when the other object is a Player, and they hand the work to it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace GravityGame
{
    class BasicBox : BasicPolyhedron, ICollidable
    {
        private Color color;
        private float length;
        private float width;
        private float height;
        private Vector3 position;
        private BoundingBox collisionZone;

        /// <summary>
        /// Dimensions and color are stored before FinishInit because Initialize builds the corners
        /// from them.
        /// </summary>
        public BasicBox(float length, float width, float height, Color color, Vector3 position) : base()
        {
            this.length = length;
            this.width = width;
            this.height = height;
            this.color = color;
            this.position = position;
            this.collisionZone = new BoundingBox();
            this.FinishInit();
            // Corner 3 is (+halfWidth, +halfHeight, +halfLength) and corner 5 is its negation, so
            // the collision box spans the mesh corners as laid out around the origin. These reads
            // come after FinishInit so that the vertex array is already filled.
            this.collisionZone.Max = this.vertices[3].Position;
            this.collisionZone.Min = this.vertices[5].Position;
        }

        public BasicBox(Vector3 max, Vector3 min, Color color) : base()
        {
            // Length runs along Z, width along X and height along Y, and position is the midpoint;
            // for example, max (4,2,6) and min (0,0,0) give width 4, height 2, length 6 and
            // position (2,1,3).
            this.length = max.Z - min.Z;
            this.width = max.X - min.X;
            this.height = max.Y - min.Y;
            this.position = (max - min) / 2 + min;
            this.collisionZone = new BoundingBox(min, max);
            this.color = color;

            this.FinishInit();
        }

        protected override void Initialize(out BasicVertex[] vertices, out int[][] triangles)
        {
            float halfWidth = this.width / 2;
            float halfHeight = this.height / 2;
            float halfLength = this.length / 2;
            // Indices 0-3 form the +Z face and 4-7 the -Z face; each face runs top-left,
            // bottom-left, bottom-right, top-right by the signs of x and y.
            float[][] cornerData = 
            {
                new float[] {-halfWidth,  halfHeight,  halfLength},
                new float[] {-halfWidth, -halfHeight,  halfLength},
                new float[] { halfWidth, -halfHeight,  halfLength},
                new float[] { halfWidth,  halfHeight,  halfLength},

                new float[] {-halfWidth,  halfHeight, -halfLength},
                new float[] {-halfWidth, -halfHeight, -halfLength},
                new float[] { halfWidth, -halfHeight, -halfLength},
                new float[] { halfWidth,  halfHeight, -halfLength},
            };

            vertices = new BasicVertex[8];
            int k = 0;
            foreach (float[] corner in cornerData)
            {
                BasicVertex vertex = new BasicVertex();
                vertex.Position = new Vector3(corner[0], corner[1], corner[2]);
                vertex.Color = this.color;
                // The normal is the corner's offset from the center, so it points diagonally
                // outward and is not unit length.
                vertex.Normal = vertex.Position;
                vertices[k++] = vertex;
            }

            // Two triangles per face, in the order +Z, -Z, +X, -X, +Y, -Y, all indexing the eight
            // shared corners.
            triangles = new int[][]
            {
                new int[] { 0, 1, 2 },
                new int[] { 0, 2, 3 },

                new int[] { 4, 6, 5 },
                new int[] { 4, 7, 6 },

                new int[] { 3, 2, 6 },
                new int[] { 3, 6, 7 },

                new int[] { 0, 5, 1 },
                new int[] { 0, 4, 5 },

                new int[] { 4, 0, 3 },
                new int[] { 4, 3, 7 },

                new int[] { 5, 2, 1 },
                new int[] { 5, 6, 2 }
            };
        }

        public BoundingBox CollisionZone
        {
            get { return this.collisionZone; }
        }

        public Color Color
        {
            get { return this.color; }
        }

        public Vector3 Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        /// <summary>
        /// On each axis the half-extent is the box's Max minus its Position, and the result is how
        /// far the two extents cross. When the other center lies on the positive side, it is my
        /// upper edge minus its lower edge; otherwise it is its upper edge minus my lower edge. For
        /// example, centers at x 0 and 1.5 with half-extents 1 give 1 - 0.5 = 0.5, and a negative
        /// value means a gap on that axis. Equal centers take the second branch.
        /// </summary>
        public Vector3 FindOverlapWith(ICollidable thing)
        {
            BoundingBox me = this.CollisionZone;
            BoundingBox other = thing.CollisionZone;
            Vector3 overlap = Vector3.Zero;

            float myD, otherD;
            Vector3 myP = this.Position;
            Vector3 otherP = thing.Position;

            myD = me.Max.X - myP.X;
            otherD = other.Max.X - otherP.X;
            if (otherP.X - myP.X > 0)
            {
                overlap.X = myP.X + myD - (otherP.X - otherD);
            }
            else
            {
                overlap.X = otherP.X + otherD - (myP.X - myD);
            }

            myD = me.Max.Y - myP.Y;
            otherD = other.Max.Y - otherP.Y;
            if (otherP.Y - myP.Y > 0)
            {
                overlap.Y = myP.Y + myD - (otherP.Y - otherD);
            }
            else
            {
                overlap.Y = otherP.Y + otherD - (myP.Y - myD);
            }

            myD = me.Max.Z - myP.Z;
            otherD = other.Max.Z - otherP.Z;
            if (otherP.Z - myP.Z > 0)
            {
                overlap.Z = myP.Z + myD - (otherP.Z - otherD);
            }
            else
            {
                overlap.Z = otherP.Z + otherD - (myP.Z - myD);
            }

            return overlap;
        }

        /// <summary>
        /// Swaps the roles and asks the Player for the surface; for any other collidable it returns
        /// Vector3.Zero.
        /// </summary>
        public Vector3 FindCollidingSurface(ICollidable thing, Vector3 direction)
        {
            if (thing is Player)
            {
                return ((Player)thing).FindCollidingSurface(this, direction);
            }
            return Vector3.Zero;
        }

        /// <summary>
        /// Resolution is left to the Player, which receives this box; collisions with anything else
        /// are ignored.
        /// </summary>
        public void ResolveCollisionWith(ICollidable thing)
        {
            if (thing is Player)
            {
                thing.ResolveCollisionWith(this);
            }
        }
    }
}
