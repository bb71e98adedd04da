using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GravityGame
{
    /// <summary>
    /// Describes a solid with polygonal walls that all textures can be applied to
    /// </summary>
    abstract class TexPolyhedron
    {
        /// <summary>
        /// Initializes an empty polyhedron
        /// </summary>
        public TexPolyhedron()
        {
            vertices = null;
            triangles = null;
            indexList = null;
        }

        /// <summary>
        /// Finishes initializing this basic poly object
        /// </summary>
        public void FinishInit()
        {
            Initialize(out vertices, out triangles);
            CheckValidity();
            SetIndexList();
        }

        /// <summary>
        /// Gets an array representing the arrangement of vertices
        /// </summary>
        private void SetIndexList()
        {
            // 3 edges per triangle
            indexList = new int[(triangles.Length) * 3];
            int counter = 0;

            foreach (var tri in triangles)
            {
                indexList[counter++] = tri[0];
                indexList[counter++] = tri[1];
                indexList[counter++] = tri[2];
            }
        }

        /// <summary>
        /// Make sure it's a valid solid
        /// </summary>
        public void CheckValidity()
        {
            if (vertices == null)
                throw new Exception("Vertex array is null");

            if (triangles == null)
                throw new Exception("Triangle array is null");

            foreach(var triangle in triangles)
            {
                if (triangle == null)
                    throw new Exception("Null triangle in array");

                if (triangle.Length != 3)
                    throw new Exception("Incorrect vertex count for a triangle");
            }
        }

        /// <summary>
        /// Renders the current object to the given XNA context
        /// </summary>
        /// <param name="graphicsDevice">The device we want to render to</param>
        public void Render(GraphicsDevice graphicsDevice)
        {
            // We have a vertices array, index list list
            graphicsDevice.DrawUserIndexedPrimitives<TexVertex>(PrimitiveType.TriangleList,
                vertices, 0, vertices.Length, indexList, 0, triangles.Length);
        }

        /// <summary>
        /// Initializes this polyhedron
        /// </summary>
        /// <param name="vertices">Gets all the vertices in the object</param>
        /// <param name="triangles">Gets a list of all the triangles in the object, using only vertex indices</param>
        protected abstract void Initialize(out TexVertex[] vertices, out int[][] triangles);

        // Stores vertices and triangles
        protected TexVertex[] vertices;
        private int[][] triangles;
        private int[] indexList;
    }
}
