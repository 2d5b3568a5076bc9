using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class AnimationCompleteEvent : UnityEvent<string>
{

}

[RequireComponent(typeof(Animator))]
public class AnimationCompleteCallback : MonoBehaviour
{
    [SerializeField]
    public AnimationCompleteEvent events;

    Animator animator;
    public Animator Animator
    {
        get {
            if (animator == null) {
                animator = GetComponent<Animator>();
            }
            return animator;
        }
    }

    private void Awake() {
        Register();
    }

    /// <summary>
    /// Adds an end event to every clip. Clips are shared assets, so a clip that already has one,
    /// from another object on the same controller, is left as it is.
    /// </summary>
    public void Register()
    {
        var clips = Animator.runtimeAnimatorController.animationClips;
        foreach (var clip in clips)
        {
            if (System.Array.Exists(clip.events, e => e.functionName == "OnComplete"))
            {
                continue;
            }
            var animationEvent = new AnimationEvent();
            animationEvent.functionName = "OnComplete";
            // Placed at the very end of the clip, so it fires once per loop for looping clips.
            animationEvent.time = clip.length;
            // The clip name is passed as the argument, which is how the handlers match "Show".
            animationEvent.stringParameter = clip.name;

            clip.AddEvent(animationEvent);
        }
    }

    /// <summary>
    /// Reached through the animation event, so the name must stay OnComplete.
    /// </summary>
    public void OnComplete(string animationName)
    {
        if (events != null)
        {
            events.Invoke(animationName);
        }
    }
}
