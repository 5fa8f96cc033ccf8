/*
 * Lays level patterns end to end ahead of the player. At Start every pattern is put to sleep and
 * pattern 0 is placed at the origin. Each time the player passes the midpoint of the newest
 * pattern, the one before it sleeps and a random pattern, other than the newest, is woken at the
 * newest exit. This keeps at most two patterns awake. Each new exit, plus backgroundOffset, is
 * passed to the procedural background.
 */
using UnityEngine;

public class RandomPatterns : MonoBehaviour
{
    public ProceduralBackgroundSystem proceduralBackgroundsSystem;
    public Vector3 backgroundOffset;

    public Transform player;
    public GameObject[] patterns;

    private Pattern lastUsedPattern;
    private Pattern previousPattern;
    private Vector3 exitPoint;

    /// <summary>
    /// -1 means no pattern placed yet. GenerateUniqueIndex compares its pick against this.
    /// </summary>
    private int lastUsedPatternIndex = -1;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(exitPoint, 0.3f);
    }

    private void Start()
    {
        CachePlayer();
        CacheProceduralBackground();
        SleepPatterns();
        BuildNextPattern(0);
        UpdateExitPoint();
    }

    private void CachePlayer()
    {
        if (player == null)
        {
            player = AbstractPlayableCharacter.instance.gameObject.transform;
        }
    }

    private void CacheProceduralBackground()
    {
        if (proceduralBackgroundsSystem == null)
        {
            proceduralBackgroundsSystem = ProceduralBackgroundSystem.instance;
        }
    }

    private void SleepPatterns()
    {
        foreach (GameObject pattern in patterns)
        {
            var component = pattern.GetComponent<Pattern>();
            component.Sleep();
        }
    }

    /// <summary>
    /// The trigger sits halfway between the pattern's origin and its exit. For example, a pattern
    /// at x 10 with its exit at x 30 triggers once the player passes x 20.
    /// </summary>
    private void UpdateExitPoint()
    {
        var p1 = lastUsedPattern.transform.position;
        var p2 = lastUsedPattern.exitPoint.position;
        exitPoint = p1 + (p2 - p1) * 0.5f;
    }

    private void Update()
    {
        DynamicProcessPatterns();
    }

    /// <summary>
    /// The older pattern sleeps before the next is built. If the new pick is that same pattern, it
    /// is woken again and moved.
    /// </summary>
    private void DynamicProcessPatterns()
    {
        if (IsPlayerCrossedExitPoint())
        {
            if (previousPattern != null)
            {
                previousPattern.Sleep();
            }

            previousPattern = lastUsedPattern;

            BuildNextPattern();
            UpdateExitPoint();
        }
    }

    private bool IsPlayerCrossedExitPoint()
    {
        if (player.position.x > exitPoint.x)
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// An index forces a pattern, as Start does with 0, and the default -1 picks at random. The
    /// first pattern starts at the origin and later ones at the last exit, with Reinitialize run
    /// after the move.
    /// </summary>
    private void BuildNextPattern(int specifiedIndex = -1)
    {
        var startPoint = Vector3.zero;

        if (lastUsedPattern != null)
        {
            startPoint = lastUsedPattern.exitPoint.position;
        }

        int rand = 0;
        if (specifiedIndex > -1)
        {
            rand = specifiedIndex;
        }
        else
        {
            rand = GenerateUniqueIndex();
        }

        lastUsedPatternIndex = rand;
        lastUsedPattern = patterns[rand].GetComponent<Pattern>();
        lastUsedPattern.Wakeup();
        lastUsedPattern.transform.position = startPoint;
        lastUsedPattern.Reinitialize();

        proceduralBackgroundsSystem.AddPoint(lastUsedPattern.exitPoint.position + backgroundOffset);
    }

    /// <summary>
    /// Picks uniformly, then moves a repeat of the last index to the next one, wrapping around. For
    /// example, with 4 patterns and last index 3, a roll of 3 becomes 0. With one pattern it
    /// returns 0 each time.
    /// </summary>
    private int GenerateUniqueIndex()
    {
        var rand = Random.Range(0, patterns.Length);

        if (rand == lastUsedPatternIndex)
        {
            rand++;
            if (rand > patterns.Length - 1)
            {
                rand = 0;
            }
        }

        return rand;
    }
}
