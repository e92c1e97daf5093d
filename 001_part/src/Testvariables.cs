/*
 * Declares one public field for each of many value, Unity object, array and list types, each
 * tagged with an Editable description, and defines that attribute.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TestVariables : MonoBehaviour {
	[Editable("This is a gameobject")]
	public GameObject myGameObject;
	[Editable("This is a sprite")]
	public Sprite sprite;
	[Editable("this is a string")]
	public string NAME;
	[Editable("this is an int")]
	public int LEVEL;
	[Editable("this is a float")]
	public float SPEED;
	[Editable("this is a double")]
	public double DOUBLE;
	[Editable("this is a char")]
	public char character;
	[Editable("this is a anim curve")]
	public AnimationCurve animCurve;
	[Editable("this is a color")]
	public Color myColor;
	[Editable("This is a bool")]
	public bool isPlaying;
	[Editable("This is a vector2")]
	public Vector2 uiPos;
	[Editable("This is a vector3")]
	public Vector3 myPos;
	[Editable("This is a vector4")]
	public Vector4 vec4;

	/// <summary>
	/// The arrays repeat the single-value types above, each with its own description.
	/// </summary>
	[Editable("This is a string array")]
	public string[] nameArray;
	[Editable("This is a gameobject array")]
	public GameObject[] gameObjectArray;
	[Editable("This is a char array")]
	public char[] charArray;
	[Editable("This is an int array")]
	public int[] intArray;
	[Editable("This is a float array")]
	public float[] floatArray;
	[Editable("This is a double array")]
	public double[] doubleArray;
	[Editable("This is a bool array")]
	public bool[] boolArray;
	[Editable("This is a vec2 array")]
	public Vector2[] vec2Array;
	[Editable("This is a vec3 array")]
	public Vector3[] vec3Array;
	[Editable("This is a color array")]
	public Color[] colorArray;
	[Editable("This is an animcurve array")]
	public AnimationCurve[] animCurveArray;
	[Editable("This is a vec4 array")]
	public Vector4[] vec4Array;

	/// <summary>
	/// The lists cover a smaller set of element types than the arrays: there is no Vector,
	/// GameObject or AnimationCurve list.
	/// </summary>
	[Editable("This is a string list")]
	public List<string> stringList;
	[Editable("This is an int list")]
	public List<int> intList;
	[Editable("This is a float list")]
	public List<float> floatList;
	[Editable("This is a double list")]
	public List<double> doubleList;
	[Editable("This is a bool list")]
	public List<bool> boolList;
	[Editable("This is a char list")]
	public List<char> charList;
	[Editable("This is a color list")]
	public  List<Color> colorList;
}

/// <summary>
/// The attribute is allowed on fields only, so placing it on a property or method fails to compile;
/// a field can carry it at most once.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EditableAttribute : Attribute
{
    /// <summary>
    /// Holds the text passed to the constructor; reading it takes reflection over the tagged
    /// fields, for example FieldInfo.GetCustomAttributes.
    /// </summary>
    public string description;

    public EditableAttribute(string des)
    {
        description = des;
    }
}
