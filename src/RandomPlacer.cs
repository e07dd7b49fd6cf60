/*
 * Editor context-menu tool that moves each active child tagged TagNeed to a random spot. It tries
 * random points in a ±500 cube until one is within 1 unit of the NavMesh and a downward ray from
 * height 200 hits something not tagged Water. The child is placed 100 units above that hit, and
 * the loop has no retry limit.
 */
using UnityEngine;
using UnityEngine.AI;

public class RandomPlacer : MonoBehaviour
{
	[ContextMenu ("PlaceChildrenRandomly")]
	public void PlaceChildrenRandomly ()
	{
		mychilds = gameObject.GetComponentsInChildren<Transform> (false);
		for (int i = 0; i < mychilds.Length; i++)
		{
			// GetComponentsInChildren includes this object's own transform, which is skipped.
			if (mychilds [i] != transform)
			{
				if (mychilds [i].tag == TagNeed)
				{
					bool found = false;
					while (!found)
					{
						Vector3 randomPosition = new Vector3 (Random.Range (-500f, 500f), Random.Range (-500f, 500f), Random.Range (-500f, 500f));
						NavMeshHit myNavHit;
						found = NavMesh.SamplePosition (randomPosition, out myNavHit, 1, -1);
						RaycastHit hit;
						if (found && Physics.Raycast (randomPosition.SetY (200), Vector3.down, out hit, 2000))
						{
							if (hit.transform.tag != "Water")
							{
								mychilds [i].position = hit.point.SetY (hit.point.y + 100);
								found = true;
							} else
								found = false;
						} else
							found = false;
					}
				} 
			}
		}
	}

	Transform[] mychilds;
	public string TagNeed;
}
