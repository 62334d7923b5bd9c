// The example host's scenes that are not built yet.
public static class ShopScene
{
    public static void Register()
    {
    }
}
