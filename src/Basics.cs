/*
 * Starts two endless yoyo tweens that move cubeA and cubeB by (-2, 2, 0) from where they start and
 * back, one second each way.
 */
using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        // Global DOTween initialization
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Tweener - 1st example
        {
            cubeA.DOMove(new Vector3(-2f, 2f, 0f), 1f)
                .SetRelative()
                .SetLoops(-1, LoopType.Yoyo);
        }

        // Tweener - 2nd example
        {
            // Same motion, built from a getter and a setter instead of the Transform shortcut.
            DOTween.To(() => { return cubeB.position; }, x => cubeB.position = x, new Vector3(-2f, 2f, 0f), 1f)
                .SetRelative()
                .SetLoops(-1, LoopType.Yoyo);
        }
    }
}
