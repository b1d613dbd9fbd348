/*
 * Serializes and deserializes network packets in one byte array with a single cursor: writers copy
 * BitConverter bytes at index and advance it, and readers consume from the same position. An
 * outgoing buffer begins with its packet code as a four-byte int, which decoders read first.
 * Strings are an int length followed by two-byte chars, and paths are a count followed by tagged
 * waypoints, so every read sequence must mirror the write sequence exactly.
 */
using System;
using UnityEngine;

public class Buffer
{
	private int index;
	private byte[] array;

	public Buffer(PacketCode code)
	{
		// getLength reports index, so senders pass only the bytes written so far, not the whole
		// array.
		this.array = new byte[Constants.BUFFER_SIZE];
		this.index = 0;
		writeInt((int)code);
	}

	public Buffer(byte[] array)
	{
		// The given array is used as is, and reading starts at offset zero, where the packet code
		// sits.
		this.array = array;
		this.index = 0;
	}

	public byte[] getArray()
	{
		return array;
	}

	public int getLength()
	{
		return index;
	}

	public void writeBool(bool value)
	{
		byte[] vBytes = BitConverter.GetBytes(value);
		for(int i = 0; i < vBytes.Length; ++i)
		{
			this.array[index+i] = vBytes[i];
		}
		index += vBytes.Length;
	}

	public void writeInt(int value)
	{
		byte[] vBytes = BitConverter.GetBytes(value);
		for(int i = 0; i < vBytes.Length; ++i)
		{
			this.array[index+i] = vBytes[i];
		}
		index += vBytes.Length;
	}

	public void writeFloat(float value)
	{
		byte[] vBytes = BitConverter.GetBytes(value);
		for(int i = 0; i < vBytes.Length; ++i)
		{
			this.array[index+i] = vBytes[i];
		}
		index += vBytes.Length;
	}

	public void writeChar(char value)
	{
		byte[] vBytes = BitConverter.GetBytes(value);
		for(int i = 0; i < vBytes.Length; ++i)
		{
			this.array[index+i] = vBytes[i];
		}
		index += vBytes.Length;
	}

	/// <summary>
	/// Example: "hi" takes a four-byte length plus two chars of two bytes each, eight bytes in all.
	/// </summary>
	public void writeString(string value)
	{
		this.writeInt(value.Length);
		foreach(char c in value.ToCharArray())
		{
			this.writeChar(c);
		}
	}

	public void writeVertex(Vertex vertex)
	{
		this.writeFloat(vertex.x());
		this.writeFloat(vertex.y());
		this.writeFloat(vertex.z());
	}
	/// <summary>
	/// Tag 'a' is followed by the position as three floats, and tag 'b' only by the target unit's
	/// ID, which readWaypoint resolves back through GameController.fromID.
	/// </summary>
	public void writeWaypoint(Waypoint waypoint)
	{
		if(waypoint is StaticWaypoint)
		{
			StaticWaypoint staticW = (StaticWaypoint)waypoint;
			this.writeChar('a');
			this.writeVertex(staticW.getVertex());
		}
		else if(waypoint is UnitWaypoint)
		{
			UnitWaypoint unitW = (UnitWaypoint)waypoint;
			this.writeChar('b');
			this.writeInt(unitW.getTarget().getID());
		}
		else
		{
			Debug.LogError("This type of waypoint cannot be written in buffer");
		}
	}

	public void writePath(Path path)
	{
		this.writeInt(path.size());
		foreach(Waypoint w in path.toList())
		{
			this.writeWaypoint(w);
		}
	}



	public bool readBool()
	{
		bool value = System.BitConverter.ToBoolean(this.array, index);
		index += 1;
		return value;
	}

	public int readInt()
	{
		int value = System.BitConverter.ToInt32(this.array, index);
		index += 4;
		return value;
	}

	public float readFloat()
	{
		float value = System.BitConverter.ToSingle(this.array, index);
		index += 4;
		return value;
	}

	public char readChar()
	{
		char value = System.BitConverter.ToChar(this.array, index);
		index += 2;
		return value;
	}

	public string readString()
	{
		string result = "";
		int size = readInt();
		// Each char needs two bytes, so a negative length or one above half the remaining bytes is
		// rejected before looping; with 20 bytes left, at most 10 chars are accepted.
		if(size < 0 || size > (this.array.Length - index) / 2)
			throw new ArgumentOutOfRangeException("size");
		for(int i = 0; i < size; i++)
		{
			result += readChar();
		}
		return result;
	}

	public Vertex readVertex()
	{
		float x = readFloat();
		float y = readFloat();
		float z = readFloat();

		return new Vertex(x, y, z);
	}

	public Waypoint readWaypoint()
	{
		// readPath adds a null returned here for an unknown tag or unknown target to the path as
		// is.
		char type = readChar();
		if(type == 'a')
		{
			Vertex position = readVertex();
			return new StaticWaypoint(position);
		}
		else if(type == 'b')
		{
			int targetID = readInt();
			if(GameController.fromID(targetID) == null)
			{
				Debug.LogError("This waypoint target is unknown");
				return null;
			}
			return new UnitWaypoint(GameController.fromID(targetID));
		}
		else
		{
			Debug.LogError("This type of waypoint is unknown");
			return null;
		}
	}
	public Path readPath()
	{
		Path path = new Path();
		int size = readInt();
		if(size < 0 || size > (this.array.Length - index) / 2)
			throw new ArgumentOutOfRangeException("size");
		for(int i = 0; i < size; i++)
		{
			Waypoint w = readWaypoint();
			path.addWaypoint(w);
		}
		return path;
	}



}
