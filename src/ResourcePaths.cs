/// <summary>
/// Holds the Resources load paths for the master data files, the stage background images and the
/// tutorial data as string constants.
/// </summary>
public class ResourcePaths
{
    public const string MASTER_DATA_STAGES = "MasterData/stages";
    public const string MASTER_DATA_SECTIONS = "MasterData/sections";
    public const string MASTER_DATA_INFINITE_SECTIONS = "MasterData/infinite_sections";

    public const string MASTER_DATA_BOOK_MONSTERS = "MasterData/book_monsters";

    public const string MASTER_DATA_STAGE_BACKGROUND = "Image/Stage/Background";

    public const string TUTORIAL_STATES = "MasterData/tutorials";

}
