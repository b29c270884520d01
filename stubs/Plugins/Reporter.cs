/*
 * Stands in for the in-game log viewer (Reporter): it has no screen here, so it draws nothing.
 */
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw()
    {
    }
}
