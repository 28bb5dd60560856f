/// <summary>
/// Abstract contract: subclasses supply a vertex, range and validity checks, and reset.
/// </summary>
public abstract class Waypoint {

    public abstract GameVertex getVertex();
    public abstract bool isTooFar();
    public abstract bool isValid();
    public abstract void resetInfo();
}
