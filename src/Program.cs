namespace SquidgetSnatcher
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (GameEngine game = new GameEngine())
            {
                game.Run();
            }
        }
    }
}
