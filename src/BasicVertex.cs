/*
 * Defines the per-vertex layout the polyhedra are drawn with: a position, a packed four-byte color
 * and a normal, described to the graphics device through a vertex declaration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace GravityGame
{
    struct BasicVertex : IVertexType
    {
        private Vector3 position;
        private Color color;
        private Vector3 normal;

        /// <summary>
        /// 12 + 4 + 12 = 28 bytes, which is where the last element below ends.
        /// </summary>
        public static int SizeInBytes { get { return sizeof(float) * 3 + sizeof(byte) * 4 + sizeof(float) * 3; } }

        public Vector3 Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        public Vector3 Normal
        {
            get { return this.normal; } 
            set { this.normal = value; }
        }

        /// <summary>
        /// The offsets follow the field order: the position at 0 takes 12 bytes, the color starts
        /// at 12, and the normal starts at 16. Reordering the fields would require changing these
        /// offsets.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Color, VertexElementUsage.Color, 0),
            new VertexElement(16, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
        };

        VertexDeclaration IVertexType.VertexDeclaration
        {
            // A new declaration object is built on each access from the shared element array.
            get { return new VertexDeclaration(VertexElements); }
        }
    }
}
