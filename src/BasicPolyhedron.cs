/*
 * Defines a mesh base class whose subclasses supply vertices and triangle index triples through
 * Initialize. The constructor leaves every array null. FinishInit must then run to fill the
 * arrays, check them and flatten the triangles into one index list, which Render draws as a
 * triangle list.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace GravityGame
{
    abstract class BasicPolyhedron : IRenderable
    {
        protected BasicVertex[] vertices;
        private int[][] triangles;
        private int[] indexList;

        /// <summary>
        /// Implemented by subclasses. The out parameters are this object's own fields, so assigning
        /// them stores the mesh directly.
        /// </summary>
        protected abstract void Initialize(out BasicVertex[] vertices, out int[][] triangles);

        public BasicPolyhedron()
        {
            this.vertices = null;
            this.triangles = null;
            this.indexList = null;
        }

        /// <summary>
        /// Must be called after construction and before Render, because Render reads indexList and
        /// triangles, and both stay null until here.
        /// </summary>
        public void FinishInit()
        {
            this.Initialize(out vertices, out triangles);
            this.CheckValidity();
            this.SetIndexList();
        }

        /// <summary>
        /// Flattens the triangles in order: for example, {0,1,2} and {0,2,3} become [0,1,2,0,2,3].
        /// </summary>
        private void SetIndexList()
        {
            this.indexList = new int[this.triangles.Length * 3];
            int count = 0;
            foreach (int[] triangle in this.triangles)
            {
                indexList[count++] = triangle[0];
                indexList[count++] = triangle[1];
                indexList[count++] = triangle[2];
            }
        }

        /// <summary>
        /// Throws on a null vertex or triangle array, a null triangle, or a triangle whose length
        /// is not three. An empty triangle array passes.
        /// </summary>
        public void CheckValidity()
        {
            if (this.vertices == null)
            {
                throw new Exception("Vertex array is null");
            }
            if (this.triangles == null)
            {
                throw new Exception("Triangle array is null");
            }
            foreach (int[] triangle in this.triangles)
            {
                if (triangle == null)
                {
                    throw new Exception("Null triangle in array");
                }
                if (triangle.Length != 3)
                {
                    throw new Exception("Incorrect vertex count for a triangle");
                }
            }
        }

        public void Render(GraphicsDevice graphicsDevice)
        {
            // The primitive count is the triangle count, and each primitive reads three
            // consecutive entries of indexList.
            graphicsDevice.DrawUserIndexedPrimitives<BasicVertex>(PrimitiveType.TriangleList, vertices, 0, vertices.Length, indexList, 0, triangles.Length);
        }
    }
}
