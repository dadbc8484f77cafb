namespace SquidgetSnatcher
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (GameEngine game = GameEngine.Instance)
            {
                // "editor" opens the level editor instead of the main menu.
                if (args.Length > 0 && args[0] == "editor")
                {
                    GameEngine.state = GameEngine.GameState.EDITOR;
                    game.firstEdit = true;
                }
                game.Run();
            }
        }
    }
}
