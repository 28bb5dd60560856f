public static class Constants
{
    // Vertices per side of the terrain grid.
    public const int GRID_SIZE = 64;
}
