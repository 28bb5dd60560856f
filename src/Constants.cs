public static class Constants
{
    // Vertices per side of the terrain grid.
    public const int GRIDE_SIZE = 64;
}
