/// <summary>
/// Holds a short base version string and a full version string as compile-time constants.
/// </summary>
internal class _XceedVersionInfo
{
  public const string BaseVersion = "2.0";
  public const string Version = "2.0.102.0";
}
