/*
 * Engine module type read from JSON: on top of the base id and names it keeps maximum speed,
 * acceleration and angular speed as floats, and it gives each unit a plain EngineModuleData.
 * loadModules builds one module per file, in the order of the names given.
 */
using Newtonsoft.Json.Linq;

public class EngineModule : Module
{
	private float maxSpeed;
	private float acceleration;
	private float angularSpeed;

	public EngineModule(JObject json) : base(json)
	{
		this.maxSpeed = (float)json["maxSpeed"];
		this.acceleration = (float)json["acceleration"];
		this.angularSpeed = (float)json["angularSpeed"];
	}

	public static EngineModule[] loadModules(string[] filenames)
	{
		EngineModule[] modules = new EngineModule[filenames.Length];
		for(int i = 0; i < filenames.Length; i++)
		{
			modules[i] = new EngineModule(jsonFromFile(filenames[i]));
		}
		return modules;
	}

	public float getMaxSpeed()
	{
		return maxSpeed;
	}
	public float getAcceleration()
	{
		return acceleration;
	}

	public float getAngularSpeed()
	{
		return angularSpeed;
	}

	public override void updateClasses()
	{
	}

	public override ModuleData getData(Unit parent)
	{
		return new EngineModuleData(parent);
	}


}
