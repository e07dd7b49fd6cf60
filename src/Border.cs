using UnityEngine;

[ExecuteInEditMode]
public class Border : MonoBehaviour
{
	public Vector2 size;
	public Vector2 center;

	/// <summary>
	/// Bounds of this border (based on size and center).
	/// </summary>
	public Bounds bounds
	{
		// The center is an offset from the transform position, so the bounds move with the object.
		get { return new Bounds ((Vector2)transform.position + center, size); }
	}

	/// <summary>
	/// Returns true if pnt is within bounds of this border.
	/// </summary>
	public bool OverlapPoint (Vector2 pnt)
	{  
		// The checks are strict, so points exactly on an edge do not count.
		Bounds b = bounds;
		bool r = pnt.x < b.max.x;
		bool l = pnt.x > b.min.x;
		bool up = pnt.y < b.max.y;
		bool down = pnt.y > b.min.y;

		return r && l && up && down;
	}

	/// <summary>
	/// Returns true if borders overlaps each other.
	/// </summary>
	public bool OverlapBorder (Border border)
	{  
		bool x = false;
		bool y = false;

		Bounds b1 = bounds;
		Bounds b2 = border.bounds;

		// The x span counts as overlapping when b1's min lies strictly inside b2, or b1's max
		// passes b2's min while b1's min stays below b2's max.
		if ((b1.min.x > b2.min.x && b1.min.x < b2.max.x) || (b1.max.x > b2.min.x && b1.min.x < b2.max.x))
		{
			x = true;
		}

		if ((b1.min.y > b2.min.y && b1.min.y < b2.max.y) || (b1.max.y > b2.min.y && b1.min.y < b2.max.y))
		{
			y = true;
		}

		return y && x;
	}

	/// <summary>
	/// Returns true if line overlaps borders bounds area, false otherwise.
	/// </summary>
	public bool OverlapLine (Vector2 pnt1, Vector2 pnt2)
	{
		// Either endpoint inside means overlap, so a segment fully inside the box counts even
		// though it crosses no edge.
		if (OverlapPoint (pnt1) || OverlapPoint (pnt2))
			return true;

		Bounds bounds = this.bounds;
		Vector2 lb = bounds.min; // low bound
		Vector2 lu = bounds.min + new Vector3 (0, bounds.size.y); // left up
		Vector2 ru = bounds.max; // right up
		Vector2 rd = bounds.max - new Vector3 (0, bounds.size.y); // right down

		// Otherwise the segment has to cross one of the box's four edges.
		return LinesCross (pnt1, pnt2, lb, lu) ||
		LinesCross (pnt1, pnt2, lu, ru) ||
		LinesCross (pnt1, pnt2, ru, rd) ||
		LinesCross (pnt1, pnt2, rd, lb);
	}

	// Returns true if lines overlaps each other.
	bool LinesCross (Vector2 pnt11, Vector2 pnt12, Vector2 pnt21, Vector2 pnt22)
	{
		float maxx1 = Mathf.Max (pnt11.x, pnt12.x);
		float maxy1 = Mathf.Max (pnt11.y, pnt12.y);
		float minx1 = Mathf.Min (pnt11.x, pnt12.x);
		float miny1 = Mathf.Min (pnt11.y, pnt12.y);
		float maxx2 = Mathf.Max (pnt21.x, pnt22.x);
		float maxy2 = Mathf.Max (pnt21.y, pnt22.y);
		float minx2 = Mathf.Min (pnt21.x, pnt22.x);
		float miny2 = Mathf.Min (pnt21.y, pnt22.y);

		// The bounding-box test rejects far-apart segments before any division.
		if (minx1 > maxx2 || maxx1 < minx2 || miny1 > maxy2 || maxy1 < miny2)
		{
			return false;
		}

		float a1 = pnt12.x - pnt11.x;
		float b1 = pnt12.y - pnt11.y;
		float a2 = pnt22.x - pnt21.x;
		float b2 = pnt22.y - pnt21.y;

		// A zero denominator means the segments are parallel or collinear, and those count as not
		// crossing.
		if (b2 * a1 - a2 * b1 == 0)
		{
			return false;
		}

		float ua = (a2 * (pnt11.y - pnt21.y) - b2 * (pnt11.x - pnt21.x)) / (b2 * a1 - a2 * b1);
		float ub = (a1 * (pnt11.y - pnt21.y) - b1 * (pnt11.x - pnt21.x)) / (b2 * a1 - a2 * b1);

		// The bounds are strict, so touching at an endpoint, or crossing exactly at a box corner,
		// returns false.
		return ua > 0 && ua < 1 && ub > 0 && ub < 1;
	}
}
