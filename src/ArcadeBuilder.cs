/*
 * Chooses the arcade content from the player's experience value. Values 0 to 3 each instantiate
 * their own learning prefab, and any other value activates the existing defaultArcadeObject
 * instead of spawning anything.
 */
using UnityEngine;

public class ArcadeBuilder : MonoBehaviour
{
    [Header("Parameters")]
    public IntParameter playerExperience;

    [Header("Prefabs")]
    public GameObject learning_1_prefab;
    public GameObject learning_2_prefab;
    public GameObject learning_3_prefab;
    public GameObject learning_4_prefab;
    public GameObject defaultArcadeObject;

    public void Build()
    {
        switch(playerExperience.value){
            case 0:
                Instantiate(learning_1_prefab);
                break;
            case 1:
                Instantiate(learning_2_prefab);
                break;
            case 2:
                Instantiate(learning_3_prefab);
                break;
            case 3:
                Instantiate(learning_4_prefab);
                break;
            // Also reached for negative values and for anything above 3; nothing is instantiated
            // in this branch.
            default:
                defaultArcadeObject.SetActive(true);
                break;
        }
    }
}
