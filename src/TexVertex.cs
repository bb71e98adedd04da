using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GravityGame
{
    /// <summary>
    /// Describes a vertex with vector3 (position), packed color, vec3 normal vector, and vec2 texture coordinate
    /// </summary>
    struct TexVertex : IVertexType
    {
        /// <summary>
        /// Size of the vertex, in bytes
        /// </summary>
        public static int SizeInBytes
        {
            get
            {
                // 12 + 4 + 12 + 8 = 36 bytes; it must stay equal to the offset of the last element
                // plus its size.
                return sizeof(float) * 3       // Vec3 position
                + sizeof(uint)                  // Packed color
                + sizeof(float) * 3             // Vec3 normal
                + sizeof(float) * 2;            // Vec2 texture coordinate
            }
        }

        /// <summary>
        /// Describes this vertex's location in the 3D game world
        /// </summary>
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Describes this vertex's color
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Describes the normal direction of this vertex
        /// </summary>
        public Vector3 Normal
        {
            get { return normal; }
            set { normal = value; }
        }

        /// <summary>
        /// Fourth element of the declaration at offset 28, two floats wide.
        /// </summary>
        public Vector2 TextureCoordinate
        {
            get { return texCoord; }
            set { texCoord = value; }
        }

        /// <summary>
        /// Gives an XNA graphics device a "key" to read this vertex for constructing objects
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(sizeof(float) * 3, VertexElementFormat.Color, VertexElementUsage.Color, 0),
            new VertexElement((sizeof(float) * 3) + sizeof(uint), VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
            new VertexElement((sizeof(float) * 3) + sizeof(uint) + (sizeof(float) * 3), VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0)
        };

        /// <summary>
        /// Gives an XNA graphics device the declaration made from this vertex's elements
        /// </summary>
        VertexDeclaration IVertexType.VertexDeclaration
        {
            // Built anew on every access from VertexElements, whose offsets 0, 12, 16 and 28
            // follow the field order below.
            get { return new VertexDeclaration(VertexElements); }
        }

        // Store necessary info, without fancy public data structures
        private Vector3 position;
        private Color color;
        private Vector3 normal;
        private Vector2 texCoord;
    }
}
