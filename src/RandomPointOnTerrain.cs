/*
 * Picks random terrain points inside this renderer's bounds and builds boundary walls in the
 * editor. Awake caches the renderer and sets the static current, so the last instance to wake is
 * the one reachable there. GetRandomPositionOnTerrain samples x and z inside the bounds and casts
 * down from height 1000, retrying without limit until it hits an object tagged Terrain, whose hit
 * point it returns. AddColliders makes four "NotPass" boxes, each 100 units thick, along the inner
 * edges of the bounds.
 */
using UnityEngine;
[ExecuteInEditMode]
public class RandomPointOnTerrain : MonoBehaviour
{
	MeshRenderer rend;
	public static RandomPointOnTerrain current;


	public void Awake ()
	{
		current = this;
		rend = GetComponent<MeshRenderer> ();
	}

	void OnDrawGizmos ()
	{
		// Outlines the sampling bounds in the Scene view; this needs rend, so Awake must have run.
		Gizmos.DrawWireCube (rend.bounds.center, rend.bounds.size);
	}

	[ContextMenu ("GetRandomPositionOnTerrain")]
	public Vector3 GetRandomPositionOnTerrain ()
	{
		bool find = false;
		Vector3 res = Vector3.zero;
		while (!find)
		{
			res = new Vector3 (Random.Range (rend.bounds.min.x, rend.bounds.max.x),
				0, Random.Range (rend.bounds.min.z, rend.bounds.max.z));
			RaycastHit hit;
			// Starting at 1000 and reaching 2000 units, the ray covers heights from 1000 down to
			// -1000.
			Physics.Raycast (res.SetY (1000), Vector3.down, out hit, 2000);
			if (hit.transform == null)
			{
				find = false;
			} else if (!hit.transform.CompareTag ("Terrain"))
			{
				find = false;
			}
			else
			{
				res = hit.point;
				find = true;
			} 
		}
		return res;
	}


	[ContextMenu ("AddColliders")]
	void AddColliders ()
	{
		GameObject leftCollider = new GameObject ("leftCollider");
		BoxCollider leftColC = leftCollider.AddComponent<BoxCollider> ();
		// Keeps the bounds' depth, uses a thickness of 100 and doubles the height. Bounds of
		// 400x20x300 give a 100x40x300 box.
		leftColC.size = rend.bounds.size.SetX (100);
		leftColC.size = leftColC.size.SetY (leftColC.size.y * 2);
		// Centred 50 units in from min x, so the wall covers the first 100 units inside the left
		// edge.
		leftCollider.transform.position = rend.bounds.center.SetX (rend.bounds.min.x + leftColC.size.x / 2);
		leftCollider.transform.SetParent (this.transform);
		leftCollider.tag = "NotPass";

		GameObject rightCollider = new GameObject ("rightCollider");
		BoxCollider rightColC = rightCollider.AddComponent<BoxCollider> ();
		rightColC.size = rend.bounds.size.SetX (100);
		rightColC.size = rightColC.size.SetY (rightColC.size.y * 2);
		rightCollider.transform.position = rend.bounds.center.SetX (rend.bounds.max.x - rightColC.size.x / 2);
		rightCollider.transform.SetParent (this.transform);
		rightCollider.tag = "NotPass";

		GameObject topCollider = new GameObject ("topCollider");
		BoxCollider topColC = topCollider.AddComponent<BoxCollider> ();
		// The top and bottom walls do the same along z, taking their width in x from the bounds.
		topColC.size = rend.bounds.size.SetZ (100);
		topColC.size = topColC.size.SetY (topColC.size.y * 2);
		topCollider.transform.position = rend.bounds.center.SetZ (rend.bounds.max.z - topColC.size.z / 2);
		topCollider.transform.SetParent (this.transform);
		topCollider.tag = "NotPass";

		GameObject downCollider = new GameObject ("downCollider");
		BoxCollider downColC = downCollider.AddComponent<BoxCollider> ();
		downColC.size = rend.bounds.size.SetZ (100);
		downColC.size = downColC.size.SetY (downColC.size.y * 2);
		downCollider.transform.position = rend.bounds.center.SetZ (rend.bounds.min.z + downColC.size.z / 2);
		downCollider.transform.SetParent (this.transform);
		downCollider.tag = "NotPass";
	}
}
