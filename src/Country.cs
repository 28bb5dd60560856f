/*
 * Each country treats only itself as Player and every other country, null included, as Ennemy.
 */
using UnityEngine;

/// <summary>
/// Possible relation between countries.
/// </summary>
public enum Relation
{
	Player,
	Ennemy
}

public class Country {
	private string name;

	public Country(string name) => this.name = name;

    public Relation getRelation(Country other) {
        // Country has no overloaded ==, so same-named distinct instances still get Ennemy.
        if (other == this) { return Relation.Player; }
        else return Relation.Ennemy;
    }
}
