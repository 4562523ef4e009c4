/*
 * These are plain classes that mirror the JSON shapes of a map layout and of gate movement
 * patterns. In the map classes, numbers such as speed, level and type are held as strings that
 * callers must parse. Gate patterns use typed ints and floats. Every position uses JSON_Vector3
 * rather than a Unity type.
 */
using System;
using System.Collections.Generic;

public class JSON_Map
{
    public List<JSON_Map_Balance> balances;
    public List<JSON_Map_Gate> gates;
    public List<JSON_Map_Object> objects;
    public List<JSON_Map_Native> natives;
    public List<JSON_Map_Patriarch> patriarchs;
}

public class JSON_GatePattern
{
	/// <summary>
	/// Holds one entry per pattern. Each entry is read by its ID.
	/// </summary>
	public JSON_GatePattern_Pattern[] gate_pattern;
}

public class JSON_GatePattern_Pattern
{
	public int ID;
    public float Size;
    public float Time;
    public int MoveType;
    public float AI_Speed;
    public float AI_Time;
    /// <summary>
    /// The waypoints for the pattern's movement, in order, as x, y, z triples.
    /// </summary>
    public JSON_Vector3[] MoveList;
}

public class JSON_Map_Balance
{
    //Lv 레벨
    public string Level;
    /// <summary>
    /// Kept as a string like every other value in this class, so it needs parsing before any
    /// comparison with a count.
    /// </summary>
    public string MinimumRescueCount;
}

public class JSON_Map_Gate
{
    //ID 몬스터 ID
    //Speed 몬스터 속도
    //Level 몬스터 레벨
    //AnimationSet 몬스터 애니메이션 작성 할 스크립트
    public string ID;
    public string Speed;
    public string AILevel;
    public string AnimationPatternName;
    public string PrefabName;
    /// <summary>
    /// Gives the spawn position of the gate as three floats.
    /// </summary>
    public JSON_Vector3 Position;
}

public class JSON_Map_Object
{
    //Type 0 : No Action 1 : Action
    public string Type;
    public string PrefabName;
    public JSON_Vector3 Position;
    /// <summary>
    /// The scale and rotation use the same three-float shape as the position. Rotation is stored as
    /// x, y, z values.
    /// </summary>
    public JSON_Vector3 Scale;
    public JSON_Vector3 Rotation;
}

public class JSON_Map_Native
{
    //Speed 몬스터 속도
    public string Speed;
    public string PrefabName;
    public JSON_Vector3 Position;
}

public class JSON_Map_Patriarch
{
    //Speed 몬스터 속도
    public string Speed;
    public JSON_Vector3 Position;
}

public class JSON_Vector3
{
    /// <summary>
    /// Plain floats with no Unity dependency, so this file needs only System namespaces.
    /// </summary>
    public float x;
    public float y;
    public float z;
}
