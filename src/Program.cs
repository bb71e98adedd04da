namespace GravityGame
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (GravityGame game = new GravityGame())
            {
                game.Run();
            }
        }
    }
#endif
}
