using DG.Tweening;
using UnityEngine;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        // Sequence - 1st example
        {
            Sequence movementSequence = DOTween.Sequence();

            movementSequence.Append(target.DOMoveY(2f, 1f));

            // Tweens can be compacted with these methods:
            movementSequence.Join(target.DORotate(new Vector3(0f, 135f, 0f), 1f));
            // Append starts after everything so far, so the scale runs from 1s to 2s, after the
            // move and rotation.
            movementSequence.Append(target.DOScaleY(.2f, 1f));

            // RELATIVE example added to the equation.
            movementSequence.Insert(0f, target.DOMoveX(4f, movementSequence.Duration()).SetRelative());

            // Sequences support loops too
            movementSequence.SetLoops(4, LoopType.Yoyo);
        }
    }
}
