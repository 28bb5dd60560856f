/*
 * Pairs a Module with its MapData, MapController and integer x, y, z position, so that a
 * GridElement component can keep a list of such records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable lets Unity save the moduleDatas list with the component.
/// </summary>
[Serializable]
public class ModuleData
{
    public Module module;
    public MapController mapController;
    public MapData mapData;
    public int x, y, z;
    public ModuleData(Module module, MapData mapData, MapController mapController, int x, int y, int z)
    {
        this.module = module;
        this.mapData = mapData;
        this.mapController = mapController;
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

public class GridElement : MonoBehaviour {
    public List<ModuleData> moduleDatas;
}
