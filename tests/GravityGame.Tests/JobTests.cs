/*
 * Drives the game's classes through one test per player job, as GravityGame.Draw joins them:
 * collision between the player and coloured boxes, walking, mouse turning, gravity keys, view
 * straightening, save/restore/restart, and vector rotation. GravityControl.GravityNorm is static
 * state shared by every class and test, so each test sets it first, and test parallelization is
 * switched off for the assembly. Every call gets the same one-frame GameTime, so movement amounts
 * per call are fixed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GravityGame.Tests
{
    /// <summary>
    /// One test for each of the player's jobs, driving the classes as GravityGame.Draw joins them
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// A single 1/60-second step with zero total time, reused for every Update and RespondTo
        /// call.
        /// </summary>
        private static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1.0 / 60));

        private static MouseState MouseAt(int x, int y)
        {
            // No buttons are pressed and the scroll value is 0, so only the pointer position
            // differs between two states.
            return new MouseState(x, y, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        private static void AssertNear(Vector3 expected, Vector3 actual)
        {
            // Rotations leave float rounding, so vectors are compared by distance within 1e-4. A
            // NaN distance also fails, because NaN < 1e-4 is false.
            Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "expected " + expected + ", got " + actual);
        }

        /// <summary>
        /// Builds a fresh collision set with the player added before the box, advances the player
        /// one frame, then resolves collisions once. The player is returned for inspection.
        /// </summary>
        private static Player FallOnto(BasicBox box)
        {
            CollisionSet collisionSet = new CollisionSet();
            Player player = new Player();
            collisionSet.ObjectList.Add(player);
            collisionSet.ObjectList.Add(box);
            player.Update(Frame);
            collisionSet.CheckAndResolve(Frame, Vector3.Zero);
            return player;
        }

        [Fact]
        public void OnlyTheColourOfGravityHoldsThePlayer()
        {
            GravityControl.GravityNorm = Vector3.Down;
            BasicBox blue = new BasicBox(new Vector3(1, -0.8f, 1), new Vector3(-1, -1.3f, -1), Color.Blue);
            // Under Down gravity a blue box stops the player, so the player's bottom ends level
            // with the box top at -0.8.
            Assert.Equal(blue.CollisionZone.Max.Y, FallOnto(blue).CollisionZone.Min.Y, 4);
            // The same box in green does not hold the player under Down gravity. The player's Y is
            // expected at -0.5 rather than resting on the box.
            Assert.Equal(-0.5f, FallOnto(new BasicBox(new Vector3(1, -0.8f, 1), new Vector3(-1, -1.3f, -1), Color.Green)).Position.Y, 4);

            GravityControl.GravityNorm = Vector3.Up;
            BasicBox green = new BasicBox(new Vector3(1, 1.3f, 1), new Vector3(-1, 0.8f, -1), Color.Green);
            // Under Up gravity a green box holds the player, so the player's top meets the box
            // bottom at 0.8.
            Assert.Equal(green.CollisionZone.Min.Y, FallOnto(green).CollisionZone.Max.Y, 4);

            Player player = new Player();
            player.Position = new Vector3(10, 0.5f, 0);
            BasicBox floor = new BasicBox(new Vector3(12, 0, 1), new Vector3(8, -1, -1), Color.Blue);
            // Overlap depth comes out the same from either side of the pair.
            Assert.Equal(0.5f, player.FindOverlapWith(floor).Y, 4);
            Assert.Equal(0.5f, floor.FindOverlapWith(player).Y, 4);
            // A step that is mostly downward reports the floor's top face, whose normal is Up.
            Assert.Equal(Vector3.Up, floor.FindCollidingSurface(player, new Vector3(0.05f, -0.1f, 0)));
        }

        [Fact]
        public void WalkingFollowsTheViewAcrossGravity()
        {
            GravityControl.GravityNorm = Vector3.Down;
            UserCamera camera = new UserCamera();
            foreach (var step in new[] { (Keys.W, Vector3.Forward), (Keys.S, Vector3.Backward), (Keys.A, Vector3.Left), (Keys.D, Vector3.Right) })
            {
                Vector3 before = camera.PlayerFrame.Translation;
                camera.RespondTo(new KeyboardState(step.Item1), Frame);
                // Each key moves the camera 0.1 units along its own axis in one frame. The
                // before/after difference makes the check independent of the start position.
                AssertNear(step.Item2 * 0.1f, camera.PlayerFrame.Translation - before);
            }

            camera.PlayerFrame = Matrix.CreateRotationX(0.5f);
            camera.RespondTo(new KeyboardState(Keys.W), Frame);
            // After pitching 0.5 rad, W still moves only horizontally. The step becomes
            // 0.1·cos(0.5) ≈ 0.0878 along -Z, and no Y component remains.
            AssertNear(new Vector3(0, 0, -0.1f * (float)Math.Cos(0.5f)), camera.PlayerFrame.Translation);
        }

        [Fact]
        public void MouseTurnsAboutGravityAndPitches()
        {
            GravityControl.GravityNorm = Vector3.Down;
            UserCamera camera = new UserCamera();
            // A 10-pixel move to the right yaws the view toward +X while Up stays Up, so turning
            // happens about the gravity axis.
            camera.RespondTo(MouseAt(410, 240), Frame, MouseAt(400, 240));
            Assert.True(camera.PlayerFrame.Forward.X > 0.01f);
            AssertNear(Vector3.Up, camera.PlayerFrame.Up);

            // Moving the mouse up 10 pixels pitches the forward direction upward.
            camera.RespondTo(MouseAt(410, 230), Frame, MouseAt(410, 240));
            Assert.True(camera.PlayerFrame.Forward.Y > 0.01f);
        }

        [Fact]
        public void NumberPadTurnsGravity()
        {
            GravityControl.GravityNorm = Vector3.Down;
            UserCamera camera = new UserCamera();
            // NumPad0 to NumPad5 set gravity to Forward, Backward, Left, Right, Down and Up in
            // turn.
            foreach (var turn in new[] { (Keys.NumPad0, Vector3.Forward), (Keys.NumPad1, Vector3.Backward), (Keys.NumPad2, Vector3.Left), (Keys.NumPad3, Vector3.Right), (Keys.NumPad4, Vector3.Down), (Keys.NumPad5, Vector3.Up) })
            {
                camera.RespondTo(new KeyboardState(turn.Item1), Frame);
                Assert.Equal(turn.Item2, GravityControl.GravityNorm);
            }
        }

        [Fact]
        public void HomeStraightensTheViewToGravity()
        {
            GravityControl.GravityNorm = Vector3.Down;
            UserCamera camera = new UserCamera();
            camera.PlayerFrame = Matrix.CreateRotationX(0.5f);
            camera.RespondTo(new KeyboardState(Keys.Home), Frame);
            AssertNear(Vector3.Down, camera.PlayerFrame.Down);
        }

        [Fact]
        public void HomeHeldOnAStraightViewKeepsTheFrameANumber()
        {
            GravityControl.GravityNorm = Vector3.Up;
            UserCamera camera = new UserCamera();
            // This frame's Up row is almost exactly -Y, so its Down already matches Up gravity.
            // Its tiny off-axis terms test the already-straight case.
            camera.PlayerFrame = new Matrix(0.9449568f, -1.2246469E-16f, 0.32719526f, 0, -1.1572384E-16f, -1, -4.0069863E-17f, 0, 0.32719526f, 0, -0.9449568f, 0, 0, 7.5f, 3.4f, 1);
            camera.RespondTo(new KeyboardState(Keys.Home), Frame);
            // Pointer unchanged, so the mouse delta is zero.
            camera.RespondTo(MouseAt(400, 240), Frame, MouseAt(400, 240));
            AssertNear(Vector3.Up, camera.PlayerFrame.Down);
        }

        [Fact]
        public void F3SavesF2GoesBackAndF1Restarts()
        {
            GravityControl.GravityNorm = Vector3.Left;
            UserCamera camera = new UserCamera();
            camera.RespondTo(new KeyboardState(Keys.W), Frame);
            // Gravity becomes Down before F3, so Down is what gets saved with the frame.
            camera.RespondTo(new KeyboardState(Keys.NumPad4), Frame);
            camera.RespondTo(new KeyboardState(Keys.F3), Frame);
            Matrix saved = camera.PlayerFrame;

            camera.RespondTo(new KeyboardState(Keys.D), Frame);
            camera.RespondTo(new KeyboardState(Keys.NumPad5), Frame);
            camera.RespondTo(new KeyboardState(Keys.F2), Frame);
            // F2 restores both the saved frame and the saved gravity, undoing the D step and
            // NumPad5.
            Assert.Equal(saved, camera.PlayerFrame);
            Assert.Equal(Vector3.Down, GravityControl.GravityNorm);

            camera.RespondTo(new KeyboardState(Keys.F1), Frame);
            Assert.Equal(Matrix.Identity, camera.PlayerFrame);
            // F1 returns to the identity frame and to Left, the gravity that was in force when
            // this camera was created.
            Assert.Equal(Vector3.Left, GravityControl.GravityNorm);
        }

        [Fact]
        public void RotateTurnsAboutTheAxisAndLeavesItsOwnDirectionAlone()
        {
            // The axis need not be unit length, and the angle is in degrees: 90° about Up takes
            // Forward to Left.
            AssertNear(Vector3.Left, MatrixHelper.Rotate(Vector3.Forward, Vector3.Up * 0.5f, 90));
            // A zero axis or one parallel to the vector returns the input exactly unchanged.
            Assert.Equal(Vector3.Forward, MatrixHelper.Rotate(Vector3.Forward, Vector3.Zero, 90));
            Assert.Equal(Vector3.Forward, MatrixHelper.Rotate(Vector3.Forward, Vector3.Backward, 90));
        }
    }
}
