using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GravityGame
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GravityGame : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        BasicBox masterRoom;
        BasicEffect basicEffect;
        Player player;
        QuadTest test;
        List<BasicBox> boxes;
        CollisionSet collisionSet;
        BasicBox firstDoor, walk1, walk2, walk3, walk4, walk5, walk6, walk7, walk8, walk9, walk10,walk14,walk16,walk17,walk18,walk19,walk20,lockedDoor2,walk22,walk23,walk24,exitDoor,walk26,walk27,walk28;
        int width, height;
        MouseState lastMouse;


        public GravityGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Lock to middle
            Viewport port = graphics.GraphicsDevice.Viewport;
            // Centers the cursor before the first snapshot, so the first mouse delta in Draw is
            // measured from the middle of the window.
            Mouse.SetPosition(port.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2);
            lastMouse = Mouse.GetState();
            width = graphics.GraphicsDevice.Viewport.Width / 2;
            height = graphics.GraphicsDevice.Viewport.Height / 2;


            float inf = 10000;

            // base.Initialize calls LoadContent, so the SpriteBatch is created during this call,
            // before the effect below.
            base.Initialize();
            basicEffect = new BasicEffect(base.GraphicsDevice);
            basicEffect.VertexColorEnabled = true;
            basicEffect.EnableDefaultLighting();
            // Pi / 3.6 is a 50 degree field of view; the aspect ratio is fixed at 1 whatever the
            // viewport, with near and far planes at 1 and 16000.
            basicEffect.Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.Pi / 3.6f, 1, 1, 16000);

            collisionSet = new CollisionSet();

            player = new Player();
            // Turns the player's frame half a turn about Y before the offset below; Position
            // writes through this frame's translation.
            player.Camera.PlayerFrame *= Matrix.CreateRotationY(MathHelper.Pi);
            player.Position += new Vector3(0, 2, 1.5f);
            collisionSet.ObjectList.Add(player);

            boxes = new List<BasicBox>();
            firstDoor = new BasicBox(new Vector3(0.5f, 1f, 0.75f),     new Vector3(-0.5f, -1f, 0.25f), Color.Gray);
            walk1 = new BasicBox(new Vector3(0.5f, -1f, 4.25f),      new Vector3(-0.5f, -1.5f, 0.25f), Color.Blue);
            walk2 = new BasicBox(new Vector3(-0.5f, -1f, 4.25f),     new Vector3(-3.5f, -1.5f, 3.25f), Color.Blue);
            walk3 = new BasicBox(new Vector3(6.5f, 9f, 4.25f),   new Vector3(-3.5f, 8.5f, 3.25f), Color.Green);
            walk4 = new BasicBox(new Vector3(6.5f, -1f, 15.75f),  new Vector3(5.5f, -1.5f, -1.75f), Color.Blue);
            walk27 = new BasicBox(new Vector3(6.5f, 6.75f, 15.75f), new Vector3(5.5f, 6.25f, 14.75f), Color.Green);
            walk5 = new BasicBox(new Vector3(9.5f, 6.25f, 7f), new Vector3(5.5f, 5.25f, 6.5f), Color.Yellow);
            walk6 = new BasicBox(new Vector3(14.5f, 6.25f, 8f), new Vector3(14f, 5.25f, 2f), Color.Red);
            walk7 = new BasicBox(new Vector3(17f, 12f, 2f), new Vector3(10f, 11.5f, 1f), Color.Green);
            walk8 = new BasicBox(new Vector3(19f, 12f, 14f), new Vector3(10f, 11f, 13.5f), Color.Magenta);
            walk9 = new BasicBox(new Vector3(25f, 12f, -1.5f), new Vector3(18f, 11f, -2f), Color.Yellow);
            walk10 = new BasicBox(new Vector3(29f, 12f, 9f), new Vector3(28.5f, 11f, -9f), Color.Red);
            walk14 = new BasicBox(new Vector3(26.5f, 12f, 12f), new Vector3(26f, 11f, 8f), Color.Cyan);
            walk16 = new BasicBox(new Vector3(28.5f, 12f, 40.5f), new Vector3(20.5f, 11f, 40f), Color.Magenta);
            walk17 = new BasicBox(new Vector3(20.5f, 12f, 40.5f), new Vector3(19.5f, 6f, 40f), Color.Magenta);
            walk26 = new BasicBox(new Vector3(15f, 7f, 42f), new Vector3(14.5f, 6f, 38f), Color.Cyan);
            walk18 = new BasicBox(new Vector3(17f, 4f, 40.5f), new Vector3(10f, 3.5f, 39.5f), Color.Blue);
            walk19 = new BasicBox(new Vector3(10f, 4f, 40.5f), new Vector3(9f, 3.5f, 34.5f), Color.Blue);
            walk20 = new BasicBox(new Vector3(9f, 4f, 35.5f), new Vector3(-10f, 3.5f, 34.5f), Color.Blue);
            lockedDoor2 = new BasicBox(new Vector3(-9.5f, 6f, 35.5f), new Vector3(-10f, 4f, 34.5f), Color.Gray);
            walk22 = new BasicBox(new Vector3(0.5f, 14.5f, 40.5f), new Vector3(-0.5f, 14f, 30.5f), Color.Green);
            walk28 = new BasicBox(new Vector3(1f, -20f, 40.5f), new Vector3(-1f, -20.5f, 39.5f), Color.Blue);
            walk23 = new BasicBox(new Vector3(50.5f, -19f, 40.5f), new Vector3(50f, -20f, 35.5f), Color.Red);
            walk24 = new BasicBox(new Vector3(50f, -80f, 45.5f), new Vector3(49f, -80.5f, 35.5f), Color.Blue);
            exitDoor = new BasicBox(new Vector3(50f, -78f, 45.5f), new Vector3(49f, -80f, 45f), Color.Gray);

            boxes.Add(walk1);
            boxes.Add(walk2);
            boxes.Add(walk3);
            boxes.Add(walk4);
            boxes.Add(walk5);
            boxes.Add(walk6);
            boxes.Add(walk7);
            boxes.Add(walk8);
            boxes.Add(walk9);
            boxes.Add(walk10);
            boxes.Add(walk14);
            boxes.Add(walk16);
            boxes.Add(walk17);
            boxes.Add(walk18);
            boxes.Add(walk19);
            boxes.Add(walk20);
            boxes.Add(walk22);
            boxes.Add(walk23);
            boxes.Add(walk24);
            boxes.Add(walk26);
            boxes.Add(walk27);
            boxes.Add(walk28);
            
            // Only the walkways added above enter the collision set; the room and doors are
            // appended to boxes after this loop, so they are drawn but never collided with.
            foreach (BasicBox box in boxes)
            {
                collisionSet.ObjectList.Add(box);
            }

            // From here on boxes are drawn only; moving a door above the loop would register it
            // with the collision set.
            masterRoom = new BasicBox(inf, inf, inf, Color.Gray, Vector3.Zero);
            boxes.Add(masterRoom);
            boxes.Add(firstDoor);
            boxes.Add(lockedDoor2);
            boxes.Add(exitDoor);

            test = new QuadTest(inf);
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                Exit();
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            base.Draw(gameTime);
            
            // Input order matters: the mouse is read against lastMouse before the cursor is
            // recentered, then the recentered state becomes the baseline for the next frame.
            player.Camera.RespondTo(GamePad.GetState(PlayerIndex.One), gameTime);
            player.Camera.RespondTo(Mouse.GetState(), gameTime, lastMouse);
            Viewport port = graphics.GraphicsDevice.Viewport;
            // Recentering every frame keeps the cursor away from the window edges, so mouse deltas
            // never stall at a border.
            Mouse.SetPosition(port.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2);
            lastMouse = Mouse.GetState();
            player.Camera.RespondTo(Keyboard.GetState(PlayerIndex.One), gameTime);

            // Gravity is applied here once per drawn frame, by a fixed step that gameTime does not
            // scale.
            player.Update(gameTime);

            //collision system
            Vector3 oldPlayerPos = player.Position;
            Vector3 direction = player.Position - oldPlayerPos;
            collisionSet.CheckAndResolve(gameTime, direction);

            player.Camera.UseWith(basicEffect);

            basicEffect.World = player.Camera.BoxFrame;

            // World must be set before pass.Apply for each box, because Apply commits the effect
            // state that the following draw uses.
            foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
            {
                foreach (BasicBox box in boxes)
                {
                    // Boxes get translation only, no rotation or scale.
                    basicEffect.World = Matrix.CreateTranslation(box.Position);
                    pass.Apply();
                    box.Render(base.GraphicsDevice);
                }
            }
        }

        /// <summary>
        /// Plain value holder; unlike GravityControl, GravityNorm here is stored as given and is
        /// not normalized.
        /// </summary>
        public struct GameState
        {
            /// <summary>
            /// Reference frame matrix for the world, used to add in relative rotation to objects
            /// </summary>
            public Matrix ReferenceFrame
            {
                get { return referenceFrame; }
                set { referenceFrame = value; }
            }

            /// <summary>
            /// Normalized vector representing direction of gravity in "real" space (not relative)
            /// </summary>
            public Vector3 GravityNorm
            {
                get { return gravityNorm; }
                set { gravityNorm = value; }
            }

            // Declare vars
            private Matrix referenceFrame;
            private Vector3 gravityNorm;
        }
    }


    /// <summary>
    /// Helps when we want to render quadrilaterals
    /// </summary>
    internal static class RenderHelper
    {
        /// <summary>
        /// Sends a series of vertices into the XNA rendering pipeline, to be translated into quadrilateral polygons
        /// </summary>
        /// <param name="graphicsDevice">The device we want to render to</param>
        /// <param name="vertexBuffer">An array of vertices</param>
        /// <param name="indexBuffer">The clockwise order of vertices in the array, going from 0 up</param>
        /// <param name="primCount">The number of quadrilateral faces the caller wants to draw</param>
        public static void RenderQuads(GraphicsDevice graphicsDevice, BasicVertex[] vertexBuffer, int[] indexBuffer, int primCount)
        {
            // a traingle has 3 vertices
            int[] newIndexList = new int[6 * primCount];
            // Each quad takes four consecutive entries of indexBuffer, so it must hold at least 4
            // * primCount entries; the output needs 6 per quad.
            int nextIndex = 0;
            for (int num = 0; num < primCount; num++)
            {
                int position = num * 4;

                // first triangle set
                newIndexList[nextIndex++] = indexBuffer[position];
                // Both triangles share the diagonal from the first to the third corner and keep
                // the quad's winding; for quad 0, 1, 3, 2 this gives 0, 1, 3 and 0, 3, 2.
                newIndexList[nextIndex++] = indexBuffer[position + 1];
                newIndexList[nextIndex++] = indexBuffer[position + 2];

                // second triangle set
                newIndexList[nextIndex++] = indexBuffer[position];
                newIndexList[nextIndex++] = indexBuffer[position + 2];
                newIndexList[nextIndex++] = indexBuffer[position + 3];
            }

            // reformat the input data, use triangle drawing
            graphicsDevice.DrawUserIndexedPrimitives<BasicVertex>(PrimitiveType.TriangleList,
                vertexBuffer, 0, 4, newIndexList, 0, 2 * primCount);
        }
    }

    /// <summary>
    /// Describes a simple test object used to test culling
    /// </summary>
    internal class QuadTest
    {
        /// <summary>
        /// Initializes a unit cube test object
        /// </summary>
        public QuadTest(float size)
        {
            // Start a vertices list
            vertices = new BasicVertex[8];
            int counter = 0;
            float scale = 1;

            float z = scale;
            // x flips fastest, then y, then z, so the vertex index is k + 2j + 4i: 0 is (1, 1, 1),
            // 1 is (-1, 1, 1), 2 is (1, -1, 1), 4 is (1, 1, -1).
            for (int i = 0; i < 2; i++)
            {
                float y = scale;
                for (int j = 0; j < 2; j++)
                {
                    float x = scale;
                    for (int k = 0; k < 2; k++)
                    {
                        // Add a corner vertex
                        BasicVertex vertex = new BasicVertex();
                        vertex.Position = new Vector3(x, y, z);
                        vertex.Color = Color.Purple;
                        // Using the position as the normal points each corner away from the
                        // centre, diagonally, with length sqrt(3) rather than 1.
                        vertex.Normal = vertex.Position;
                        vertices[counter++] = vertex;
                        x *= -1;
                    }
                    y *= -1;
                }
                z *= -1;
            }

            // Each row of four is one face, given as corners of the layout above in the order
            // RenderQuads expects.
            indices = new int[]
            {
                0, 1, 3, 2,
                5, 4, 6, 7,
                4, 0, 3, 2,
                1, 5, 7, 3,
                4, 5, 1, 0,
                7, 6, 2, 3
            };
        }

        /// <summary>
        /// Renders the current object to the given XNA context
        /// </summary>
        /// <param name="graphicsDevice">The device we want to render to</param>
        public void Render(GraphicsDevice graphicsDevice)
        {
            // Six faces of four indices match the 24 entries in indices.
            RenderHelper.RenderQuads(graphicsDevice, vertices, indices, 6);
        }

        // List of vertices, indices
        private BasicVertex[] vertices;
        private int[] indices;
    }
}
