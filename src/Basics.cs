using UnityEngine;
using DG.Tweening; // Required

public class Basics : MonoBehaviour {

    public Transform cubeA;
    public Transform cubeB;

    void Start() {
        // Set up DOTween before any tween is created: safe mode on, no recycling of tweens, and
        // only errors are logged.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Animate the first cube in this example using the DOMove shortcut.
        // Notice how in this case we are setting a loop without a specific amount of loops,
        // that will make it last forever, but can be stopped with DOTween.Kill(target) or target.DOKill
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // The same animation done with DOTween.To instead of the shortcut.
        // The advantage of this approach is that you can use it to animate
        // any value from a script
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
