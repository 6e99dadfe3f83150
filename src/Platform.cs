/// <summary>
/// The build's platform. steam is true in the Steam build, where SaveWrapper keeps every value in one
/// document.
/// </summary>
public static class Platform
{
    public static bool steam;
}
