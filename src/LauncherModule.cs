/*
 * Launcher module type whose JSON lists the unique names of the classes it can launch. The
 * constructor only keeps the names, and updateClasses turns them into Class objects through
 * GameController.classFromUniqueName, so it has to run once those classes can be looked up.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class LauncherModule : Module
{
	private List<string> temporaryCanLaunch;
	private List<Class> canLaunch;

	public LauncherModule(JObject json) : base(json)
	{
		this.temporaryCanLaunch = new List<string>();
		this.canLaunch = new List<Class>();
		foreach(string className in json["canLaunch"])
		{
			this.temporaryCanLaunch.Add(className);
		}
	}

	public static LauncherModule[] loadModules(string[] filenames)
	{
		LauncherModule[] modules = new LauncherModule[filenames.Length];
		for(int i = 0; i < filenames.Length; i++)
		{
			modules[i] = new LauncherModule(jsonFromFile(filenames[i]));
		}
		return modules;
	}

	/// <summary>
	/// Each call appends, so calling it twice lists every class twice.
	/// </summary>
	public override void updateClasses()
	{
		foreach(string uniqueName in this.temporaryCanLaunch)
		{
			this.canLaunch.Add(GameController.classFromUniqueName(uniqueName));
		}
	}

	public override ModuleData getData(Unit parent)
	{
		return new LauncherModuleData(parent);
	}


}
