/*
 * Keeps its GameObject inactive by deactivating it on Awake and again on every enable.
 */
using UnityEngine;

public class NcDontActive : NcEffectBehaviour
{
    void Awake ()
    {
        gameObject.active = false;
    }

    void OnEnable ()
    {
        gameObject.active = false;
    }
}
