/// <summary>
/// Settings read once a launch.
/// </summary>
public static class StaticData
{
    public static bool loaded;
    public static float Sound;

    public static void Init()
    {
        Sound = SaveController.GetSound;
        loaded = true;
    }
}
