/*
 * Adds up scaled frame time and destroys the object once it exceeds life seconds.
 */
using UnityEngine;

public class StarFragmentsScript : MonoBehaviour
{
    public float life;
    float age;

    void Update()
    {
        age += Time.deltaTime;
        if(age > life){
            Destroy(gameObject);
        }
    }
}
