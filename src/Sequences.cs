using UnityEngine;
using DG.Tweening; // Required

public class Sequences : MonoBehaviour {

    public Transform target;

    void Start() {
        // Create a sequence
        Sequence s = DOTween.Sequence();
        // Append makes a tween start AFTER the previous one,
        // while Join makes it start together with the previous one
        s.Append(target.DOMoveY(2, 1));
        // Runs alongside the Y move, so both finish at 1s.
        s.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        // Starts at 1s, once the move and rotation end, so the sequence is 2s long. Duration(true)
        // below reads that 2s, and four yoyo loops make 8s in all.
        s.Append(target.DOScaleY(.2f, 1));
        // Insert uses a float to specify when to insert the tween (in this case the tween will start at the beginning of the sequence).
        // Unlike Join, Insert can be used for much more than starting two tweens together,
        // since it doesn't depend on the duration of the previous tween but on the seconds you specify.
        // For example you could start a tween 2 seconds from the beginning by using .Insert(2, yourTween)
        s.Insert(0, target.DOMoveX(4, s.Duration(true)).SetRelative());
        // Adding a loop to the sequence will cause the WHOLE sequence to repeat
        s.SetLoops(4, LoopType.Yoyo);
    }
}
