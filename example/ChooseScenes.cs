// The example host's scenes that are not built yet.
public static class ChooseScenes
{
    public static void Register()
    {
    }
}
