/*
 * Plays named sprite sequences frame by frame on a SpriteRenderer or, when none is set, a UI
 * Image. Play finds a sequence by name and restarts it. Update advances a time value counted in
 * frames, scaled by the sequence's speed, and rounds it to pick the frame.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Sequence
{
    public string name;
    public Sprite[] frame;
    public float speed;
    public bool loop;

    float time;
}

public class SpriteAnimator : MonoBehaviour
{
    public Sequence[] sequence;
    /// <summary>
    /// Starts as an empty Sequence in Start, so Play can compare names before any sequence is
    /// chosen.
    /// </summary>
    Sequence currentSequence;
    int length;
    float time;

    public SpriteRenderer sprite_renderer;
    public Image imageRenderer;

    public bool playOnStart;
    public int currentSequenceIndex;

    bool isFinished = true;

    void Start()
    {
        currentSequence = new Sequence();
        PlayOnStart();
    }

    void PlayOnStart()
    {
        if (playOnStart)
        {
            Play(sequence[currentSequenceIndex].name);
        }
    }

    void Update()
    {
        Animate();
    }

    /// <summary>
    /// Replaying the current name only rewinds it. An unknown name changes nothing, and when names
    /// repeat the last match wins.
    /// </summary>
    public void Play(string animationName)
    {
        if (currentSequence.name != animationName)
        {
            foreach (Sequence candidate in sequence)
            {
                if (candidate.name == animationName)
                {
                    isFinished = false;
                    currentSequence = candidate;
                    length = currentSequence.frame.Length;
                    time = 0f;
                }
            }
        }
        else
        {
            isFinished = false;
            time = 0f;
        }
    }

    void Animate()
    {
        if (currentSequence != null && currentSequence.frame != null && currentSequence.frame.Length > 0 && !isFinished)
        {
            time += Time.deltaTime * currentSequence.speed;

            // For example, 5 frames at speed 10 pass index 4 after 0.4 s. A looping sequence then
            // jumps to frame 0, while a one-shot stays on frame 4 and stops.
            if (time > length - 1)
            {
                if (currentSequence.loop)
                {
                    time = 0f;
                }
                else
                {
                    isFinished = true;
                    time = length - 1;
                }
            }

            // Rounding shows each frame from half a step before its index to half a step after. In
            // a loop, the first and last frames therefore get half the time of the others.
            var frame = currentSequence.frame[Mathf.RoundToInt(time)];

            // The SpriteRenderer wins when both renderers are set.
            if (sprite_renderer != null)
            {
                sprite_renderer.sprite = frame;
            }
            else if (imageRenderer != null)
            {
                imageRenderer.sprite = frame;
            }
        }
    }
}
