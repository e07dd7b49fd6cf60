/*
 * Extension methods that return a copy of a Vector3, Vector2 or Color with chosen components
 * replaced. Each one writes through a shared public static temporary and returns it, so that field
 * keeps the last result.
 */
using UnityEngine;

public static class Extentions
{
	public static Vector3 tmp_vect3;

	public static Vector2 tmp_vect2;

	public static Color tmp_color;


	//x
	public static Vector3 SetX (this Vector3 trans, float x)
	{
		tmp_vect3 = trans;
		tmp_vect3.x = x;
		return tmp_vect3;
	}

	//y
	public static Vector3 SetY (this Vector3 trans, float y)
	{
		tmp_vect3 = trans;
		tmp_vect3.y = y;
		return tmp_vect3;
	}

	//z
	public static Vector3 SetZ (this Vector3 trans, float z)
	{
		tmp_vect3 = trans;
		tmp_vect3.z = z;
		return tmp_vect3;
	}

	//x
	public static Vector2 SetX (this Vector2 trans, float x)
	{
		tmp_vect2 = trans;
		tmp_vect2.x = x;
		return tmp_vect2;
	}

	//y
	public static Vector2 SetY (this Vector2 trans, float y)
	{
		tmp_vect2 = trans;
		tmp_vect2.y = y;
		return tmp_vect2;
	}

	//rgb
	public static Color SetRGB (this Color color, params float[] rgb)
	{
		tmp_color = color;
		// rgb needs at least three values; extra ones are ignored, and fewer throw
		// IndexOutOfRangeException.
		tmp_color.r = rgb[0];
		tmp_color.g = rgb[1];
		tmp_color.b = rgb[2];
		return tmp_color;
	}

	//alpha
	public static Color SetAlpha (this Color color, float a)
	{
		tmp_color = color;
		tmp_color.a = a;
		return tmp_color;
	}
}
