/// <summary>
/// The map data that a module's cell refers to.
/// </summary>
public class MapData
{
}
