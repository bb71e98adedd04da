/*
 * Boots the whole game for three frames, then checks that no back-buffer pixel is left
 * CornflowerBlue. It also checks that every object in the game's collision set has its position
 * inside its own collision zone.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GravityGame.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsAndDrawsTheLevel()
        {
            using (GravityGame game = new GravityGame())
            {
                for (int frame = 0; frame < 3; frame++)
                {
                    game.RunOneFrame();
                }

                Color[] pixels = new Color[game.GraphicsDevice.PresentationParameters.BackBufferWidth * game.GraphicsDevice.PresentationParameters.BackBufferHeight];
                game.GraphicsDevice.GetBackBufferData(pixels);
                Assert.DoesNotContain(Color.CornflowerBlue, pixels);

                // The private field is read by reflection under the name "collisionSet". If that
                // field is renamed, GetField returns null and the test fails.
                CollisionSet collisionSet = (CollisionSet)typeof(GravityGame).GetField("collisionSet", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
                Assert.All(collisionSet.ObjectList, thing => Assert.Equal(ContainmentType.Contains, thing.CollisionZone.Contains(thing.Position)));
            }
        }
    }
}
