/*
 * Test helper: pressing S or A emits a burst of 50 particles from the first or second system.
 */
using UnityEngine;

public class ParticleTest : MonoBehaviour
{
    public ParticleSystem particle;
    public ParticleSystem pink;

    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.S))
        {
            particle.Emit(50);
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            pink.Emit(50);
        }
    }
}
