/*
 * Models a named nation; getRelation returns Player when asked about the same instance and Ennemy
 * for every other country.
 */
using UnityEngine;

public class Country
{
    public Country(string name)
    {
        this.name = name;
    }

    public Relation getRelation(Country other)
    {
        if (other == this)
            return Relation.Player;
        else
            return Relation.Ennemy;
    }

    private string name;
}
