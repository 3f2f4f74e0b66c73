/// <summary>
/// Holds one global Load flag, readable and writable from anywhere.
/// </summary>
static class GameSetting
{
    public static bool Load;
}
