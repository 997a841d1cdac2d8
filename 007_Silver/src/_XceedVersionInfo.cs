/// <summary>
/// Holds two version string constants: a short base version and a full four-part version.
/// </summary>
internal class _XceedVersionInfo
{
  public const string BaseVersion = "2.0";
  public const string Version = "2.0.102.0";
}
