/*
 * Abstract base for module types loaded from JSON files: the constructor reads id, name and
 * uniqueName, and jsonFromFile parses one file into a JObject. Subclasses create per-unit
 * ModuleData and resolve class references in updateClasses.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

public abstract class Module
{
	private int id;
	private string name;
	private string uniqueName;

	public abstract void updateClasses();

	public abstract ModuleData getData(Unit parent);

	protected Module(JObject json)
	{
		this.id = (int)json["id"];
		this.name = (string)json["name"];
		this.uniqueName = (string)json["uniqueName"];
	}

	public static JObject jsonFromFile(string jsonPath)
	{
		using StreamReader sr = File.OpenText(jsonPath);
		return (JObject)JToken.ReadFrom(new JsonTextReader(sr));
	}

	public int getID()
	{
		return id;
	}
	public string getUniqueName()
	{
		return uniqueName;
	}
}
