/*
 * Hull module type read from JSON with only the base fields; loadModules builds one per file, and
 * each unit gets a HullModuleData.
 */
using Newtonsoft.Json.Linq;

public class HullModule : Module
{
	public HullModule(JObject json) : base(json)
	{
	}

	public static HullModule[] loadModules(string[] filenames)
	{
		HullModule[] modules = new HullModule[filenames.Length];
		for(int i = 0; i < filenames.Length; i++)
		{
			modules[i] = new HullModule(jsonFromFile(filenames[i]));
		}
		return modules;
	}

	public override void updateClasses()
	{
	}

	public override ModuleData getData(Unit parent)
	{
		return new HullModuleData(parent);
	}



}
