// The example host's scenes that are not built yet.
public static class GameScene
{
    public static void Register()
    {
    }
}
