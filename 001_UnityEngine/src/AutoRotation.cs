/*
 * Spins the object about its vertical axis each frame by amount degrees per second, independent of
 * frame rate.
 */
using UnityEngine;

[RequireComponent( typeof( Rigidbody ) )]
public class AutoRotation : MonoBehaviour
{
    #region Public Fields
    public float amount;
    #endregion Public Fields

    #region Private Methods

    private void Update()
    {
        transform.Rotate( 0f, Time.deltaTime * amount, 0f );
    }
    #endregion Private Methods
}
