/*
 * Loads unit class definitions from JSON files and holds them. loadClasses reads each file through
 * jsonFromFile and builds one Class per file, all with the same ClassType. The constructor
 * resolves the country by index into GameController.getCountries and each module by its unique
 * name, so countries and modules must be loaded first. Sprite lookups pass the stored sprite
 * number, visibility and relation to GameController.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Class
{

  private int id;
  private string name;
  private int sprite;
  private Country country;
  private List<Module> modules;
  private ClassType type;

  public Class (JObject json, ClassType type)
  {
    this.type = type;
    id = (int)json ["id"];
    name = (string)json ["name"];
    sprite = (int)json ["sprite"];
    // The JSON country number is one-based: a value of 1 picks the first element of getCountries,
    // and 0 would be out of range.
    country = GameController.getCountries () [(int)json ["country"] - 1];
    modules = new List<Module> ();
    foreach (string moduleName in json ["modules"]) {
      modules.Add (GameController.moduleFromUniqueName (moduleName));
    }
  }

  public string getName ()
  {
    return name;
  }

  public Sprite getSprite (Visibility visibility, Relation relation)
  {
    return GameController.getSprite (sprite, visibility, relation);
  }

  public Sprite getSelection (Visibility visibility, Relation relation)
  {
    return GameController.getSelection (sprite, visibility, relation);
  }

  public Country getCountry ()
  {
    return country;
  }

  public List<Module> getModules ()
  {
    return modules;
  }

  public ClassType getClassType ()
  {
    return type;
  }

  /// <summary>
  /// Missiles get (true, false, false) and every other type gets (false, true, false); what the
  /// flags mean is up to PathConstraints.
  /// </summary>
  public PathConstraints getPathConstraints ()
  {
    switch (type) {
    case ClassType.Missile:
      return new PathConstraints (true, false, false);
    default:
      return new PathConstraints (false, true, false);
    }
  }

  public static JObject jsonFromFile (string jsonPath)
  {
    using StreamReader reader = File.OpenText (jsonPath);
    return (JObject)JToken.ReadFrom (new JsonTextReader (reader));
  }

  public static Class[] loadClasses (string[] filenames, ClassType type)
  {
    Class[] classes = new Class[filenames.Length];
    for (int i = 0; i < filenames.Length; i++) {
      classes [i] = new Class (jsonFromFile (filenames [i]), type);
    }

    return classes;
  }
}
