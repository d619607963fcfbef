/// <summary>
/// Values shared across the application; the report footers print AppVersion.
/// </summary>
public static class global_data
{
    /// <summary>
    /// The ZaltaDor assembly's version, as set in the project file.
    /// </summary>
    public static readonly string AppVersion = typeof(global_data).Assembly.GetName().Version.ToString();
}
