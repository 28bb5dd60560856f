public class Module
{
    private string name;

    public Module(string name)
    {
        this.name = name;
    }

    public string getName()
    {
        return name;
    }
}

/// <summary>
/// A close-in weapon system, firing at missiles within its range.
/// </summary>
public class CIWSModule : Module
{
    private float range;

    public CIWSModule(string name, float range) : base(name)
    {
        this.range = range;
    }

    public float getRange()
    {
        return range;
    }
}
