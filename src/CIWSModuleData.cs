/// <summary>
/// The state of one unit's CIWS; it has no map cell, so its map data and controller are null.
/// </summary>
public class CIWSModuleData : ModuleData
{
    private DeployedUnit unit;

    public CIWSModuleData(CIWSModule module, DeployedUnit unit) : base(module, null, null, 0, 0, 0)
    {
        this.unit = unit;
    }

    /// <summary>
    /// True while a missile heading for the unit is within the module's range.
    /// </summary>
    public bool isFiring()
    {
        float range = ((CIWSModule)module).getRange();
        return GameController.getUnits().Exists(u => u.getTarget() == unit && u.isMissile() && u.distanceTo(unit) <= range);
    }
}
