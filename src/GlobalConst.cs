/// <summary>
/// Path constants: config creation and load folders, and the asset path of the generated save-data
/// source file.
/// </summary>
public class GlobalConst
{
    public const string CONFIG_CREATE_PATH = "GameConfig/";
    public const string CONFIG_FILE_PATH = "Config/";
    public const string SAVE_DATA_FILEP_PATH = "Assets/00_CutGrass/Scripts/DataTemplates/CodeGenerated/SaveData.cs";
}
