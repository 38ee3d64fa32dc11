/*
 * Raises errors on demand: Space divides by a zero field, throwing DivideByZeroException, and A
 * throws MissingComponentException.
 */
using UnityEngine;

public class ExceptionGenerator : MonoBehaviour {
    int zero = 0;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            int a = 10 / zero;
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            throw new MissingComponentException("Missing a component.");
        }
    }
}
