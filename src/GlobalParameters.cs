/// <summary>
/// Static, process-wide game state: current level, grass cut counters, cash and a platform flag.
/// </summary>
public static class GlobalParameters
{
    public static int CurrentLevel = 1;
    public static int CuttingGrassTotal = 0;
    public static int CurrentCutGrassTotal = 0;
    public static int CurrentCash;
    public static bool IsIOS = false;
}
