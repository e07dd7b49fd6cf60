/*
 * A pickup that returns its Count and destroys its own object when used, with an optional red
 * gizmo.
 */
using UnityEngine;

public class GameResource : MonoBehaviour
{
    public int Count;
    public bool Draw;
    
    public int Use()
    {
        Destroy(this.gameObject);
        return Count;
    }

    public void OnDrawGizmos()
    {
        if(Draw)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.position, 3f);
        }
    }
}
